// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): the camera does not move to its targets, shakes do
// nothing, rooms keep their dimensions and the room last entered.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class CameraTarget { }

    public class ProCamera2D : MonoBehaviour
    {
        static ProCamera2D instance;
        public static ProCamera2D Instance
        {
            get { if (instance == null) instance = FindObjectOfType<ProCamera2D>(); return instance; }
        }

        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f,
            float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            return new CameraTarget();
        }

        public void RemoveAllCameraTargets(float duration = 0f) { }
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

        /// <summary>
        /// Only records the index, whereas ProCamera2DRooms also runs the transition and keeps the
        /// camera within the room's Dimensions.
        /// </summary>
        public void EnterRoom(int roomIndex, bool useTransition = true) { CurrentRoomIndex = roomIndex; }
    }
}
