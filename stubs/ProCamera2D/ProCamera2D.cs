// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): the camera keeps its list of targets without moving,
// shakes do nothing, rooms keep their dimensions and the room last entered.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [Serializable]
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1f, TargetInfluenceV = 1f;
        public Vector2 TargetOffset;
    }

    public class ProCamera2D : MonoBehaviour
    {
        static ProCamera2D instance;
        public static ProCamera2D Instance
        {
            get { if (instance == null) instance = FindObjectOfType<ProCamera2D>(); return instance; }
        }

        public List<CameraTarget> CameraTargets = new List<CameraTarget>();

        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f,
            float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            var target = new CameraTarget { TargetTransform = targetTransform, TargetInfluenceH = targetInfluenceH, TargetInfluenceV = targetInfluenceV, TargetOffset = targetOffset };
            CameraTargets.Add(target);
            return target;
        }

        public void RemoveAllCameraTargets(float duration = 0f) { CameraTargets.Clear(); }
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        static ProCamera2DShake instance;
        public static ProCamera2DShake Instance
        {
            get { if (instance == null) instance = FindObjectOfType<ProCamera2DShake>(); return instance; }
        }

        public void Shake(int presetIndex) { }
    }

    [Serializable]
    public class Room
    {
        public string ID;
        public Rect Dimensions;
    }

    public class ProCamera2DRooms : MonoBehaviour
    {
        public List<Room> Rooms = new List<Room>();
        public int CurrentRoomIndex { get; private set; } = -1;

        public void EnterRoom(int roomIndex, bool useTransition = true) { CurrentRoomIndex = roomIndex; }
    }
}
