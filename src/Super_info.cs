/*
 * Shows a floating sprite 20 units in front of the main camera, facing the same way. It fades in
 * while rising 1.5 units, fades out after waittime, and is returned to the pool after hidetime +
 * waittime. Doit returns that same duration, 0.3 + 0.7 = 1.0 s, to its caller.
 */
using UnityEngine;

public class Super_info : UIBase {
    internal int id;
    internal string str;
    internal string img;
    internal Vector3 pos;

    float waittime = 0.7f;
    float showtime = 0.3f;
    float hidetime = 0.3f;
    public float Doit()
    {
        AnimSystem.StopAnim(gameObject);
        // When no camera is found, the object is returned to the pool after the same delay, with
        // no position, sprite or animation set.
        CameraMove cameraMove = BuildWorld.GetInstence().GetCameras();
        // Without a camera it is only pooled.
        if(cameraMove == null)
        {
            GameObjectManager.DestroyGameObjectByPool(gameObject, hidetime + waittime);
            return hidetime + waittime;
        }
        Camera _cameraMain = null;

        if (cameraMove != null)
        {
            _cameraMain = cameraMove.MainCamera;
            transform.position = _cameraMain.transform.position + _cameraMain.transform.forward * 20.0f;
            transform.forward = _cameraMain.transform.forward;
        }
        UGUITool.set_SpriteRender(GetGameObject("spr_img"), img);
        transform.gameObject.SetActive(true);
        AnimSystem.AlphaTo(gameObject, 0f, 1.0f, showtime-0.1f);
        AnimSystem.Move(gameObject,null, transform.position+Vector3.up*1.5f, 0f, showtime, true, InterpType.InOutBack);
        // The fade-out is delayed by waittime, so it begins 0.7 s after Doit.
        AnimSystem.AlphaTo(gameObject, 1, 0f, showtime - 0.1f, waittime);
        AnimSystem.Move(gameObject, null, transform.position + Vector3.up * 1.5f, waittime, hidetime, true, InterpType.InOutBack);
        GameObjectManager.DestroyGameObjectByPool(gameObject, hidetime+waittime);
        return hidetime + waittime;
    }
}
