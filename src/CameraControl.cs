/*
 * Wraps the ProCamera2D camera for gameplay: it switches the followed target, toggles the red,
 * white and black overlay objects, triggers shakes, reads and enters ProCamera2DRooms rooms, and
 * plays a win zoom. The zoom keeps cameraSize and the main camera's orthographicSize in step
 * through two private setter properties that DOTween drives.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;

public class CameraControl : MonoBehaviour
{
    public Camera _CameraMain;
    public GameObject redScreen;
    public GameObject blackScreen;
    public GameObject whiteScreen;
    public ProCamera2DRooms _room;
    /// <summary>
    /// Mirrors the orthographic size during the win zoom; 3.5 is the size the zoom returns to.
    /// </summary>
    float cameraSize = 3.5f;

    void Start()
    {
        
    }
    /// <summary>
    /// Clears every target instantly, then follows only the given player with full horizontal and
    /// vertical influence and a vertical offset of 1.
    /// </summary>
    public void ChangeCameraMoveTarget(GameObject player)
    {
        ProCamera2D.Instance.RemoveAllCameraTargets(0f);
        ProCamera2D.Instance.AddCameraTarget(player.transform, 1f, 1f, 0f, new Vector2(0, 1));
    }

    public void RedScreenShow()
    {
        redScreen.SetActive(true);
    }
    public void RedScreenHidden()
    {
        redScreen.SetActive(false);
    }
    public void WhiteScreenShow()
    {
        whiteScreen.SetActive(true);
    }
    public void WhiteScreenHidden()
    {
        whiteScreen.SetActive(false);
    }
    public void BlackScreenShow()
    {
        blackScreen.SetActive(true);
    }
    public void BlackScreenHidden()
    {
        blackScreen.SetActive(false);
    }

    public void ShakeCameraUp()
    {
        ProCamera2DShake.Instance.Shake(4);
    }
    public void ShakeCameraHit()
    {
        ProCamera2DShake.Instance.Shake(3);
    }
    public void ShakeCameraHitShanPing()
    {
        ProCamera2DShake.Instance.Shake(2);
    }

    /// <summary>
    /// Returns the x of the room's Dimensions rect; roomIndex must be a valid index into Rooms.
    /// </summary>
    public float GetPosRoom(int roomIndex)
    {
        return _room.Rooms[roomIndex].Dimensions.x;
    }
    public float GetWidthRoom(int roomIndex)
    {
        return _room.Rooms[roomIndex].Dimensions.width;
    }

    public void SetRoom(int id)
    {
        _room.EnterRoom(id, true);
    }

    /// <summary>
    /// Snaps in to size 1 over 0.05 s, then ZoomOutWin tweens back to 3.5 over 2 s.
    /// </summary>
    public void ZoomInWin()
    {
        DOTween.To(() => SubCameraValue, x => SubCameraValue = x, 1f, 0.05f).OnComplete(ZoomOutWin);
    }
    private float SubCameraValue
    {
        get { return cameraSize; }
        set { cameraSize = value; _CameraMain.orthographicSize = value; }
    }

    private void ZoomOutWin()
    {
        cameraSize = 1f;
        DOTween.To(() => AddCameraValue, x => AddCameraValue = x, 3.5f, 2f);
    }
    private float AddCameraValue
    {
        get { return cameraSize; }
        set { cameraSize = value; _CameraMain.orthographicSize = value; }
    }


}
