/*
 * Drives a follow-camera rig: the rig object eases toward the target, and MyUpdate eases the main
 * camera and its parent pivot between a close first-person local position and the local positions
 * recorded in Start. Awake publishes the component through the static instance. Start needs the
 * target, main camera and its parent to exist. UpdatePosition, LookTo and MyUpdate are not Unity
 * messages, so they run only when called.
 */
using UnityEngine;

public class MyCamera : MonoBehaviour
{
    public static MyCamera instance = null;
    public Transform target;
    private Vector3 offset;
    public bool toFirstPerson = false;

    /// <summary>
    /// Camera local position in first-person mode; Start passes its length (about 2.2) to the
    /// wall-clip component as its first-person distance.
    /// </summary>
    Vector3 targetFPSPosition = new Vector3(-0.15f, 0f, -2.2f);

    Transform _mainCamTrans;
    protected Transform mainCamTrans
    {
        get
        {
          // Caches the main camera's transform on first use, so a later change of main camera is
          // not picked up.
          return  _mainCamTrans ?? (_mainCamTrans = Camera.main.transform);
        }
    }

    public CPController playerController;
    [HideInInspector]
    public Transform pivotTransform;
    Vector3 originalCameraPosition = Vector3.zero;
    Vector3 originalCameraPivot = Vector3.zero;
    ProtectCameraFromWallClip _protectCameraFromWallClip;
    protected ProtectCameraFromWallClip protectCameraFromWallClip
    {
        get
        {
            return _protectCameraFromWallClip ??( _protectCameraFromWallClip = GetComponent<ProtectCameraFromWallClip>());
        }
    }

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        GetComponent<ProtectCameraFromWallClip>().fpsDistance = targetFPSPosition.magnitude;
        pivotTransform = Camera.main.transform.parent.transform;
        originalCameraPivot = pivotTransform.localPosition;
        originalCameraPosition = Camera.main.transform.localPosition;
        offset = target.position-transform.position;
    }
    public void LookTo(Vector3 v)
    { 
        Quaternion a = transform.rotation ;
        transform.LookAt(v);
        Quaternion b = transform.rotation;
        // Turns only part of the way toward v each call, about 8% at 60 fps, so repeated calls
        // converge smoothly.
        transform.rotation = Quaternion.Lerp(a, b, Time.deltaTime * 5);
    }
    public void UpdatePosition()
    {
        Vector3 d = offset + target.position;
        // At 60 fps the factor is about 0.17; above 0.1 s per frame Lerp clamps to 1 and the rig
        // snaps.
        transform.position = Vector3.Lerp(transform.position, d, Time.deltaTime*10);
    }
    public void MyUpdate()
    {
        if (playerController == null) return;
        // First-person view is used when requested or while the player controller reports onBlock.
        if (toFirstPerson||playerController.onBlock)
        {
            mainCamTrans.localPosition = Vector3.Lerp(mainCamTrans.localPosition, targetFPSPosition, Time.deltaTime * 3);
            pivotTransform.localPosition = Vector3.Lerp(mainCamTrans.parent.localPosition, originalCameraPivot, Time.deltaTime * 3);
            protectCameraFromWallClip.FPS = true;

        }
        else
        {

           Vector3 yawAngles = transform.eulerAngles;
           // Zeroing pitch eases the rig back to level while keeping its yaw and roll.
           yawAngles.x = 0;
           transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(yawAngles), Time.deltaTime * 10);
           Vector3 pivotPosition = pivotTransform.localPosition;
           // Only the pivot's x eases back to zero; y and z keep whatever first-person mode left.
           pivotPosition.x = Mathf.Lerp(pivotPosition.x, 0, Time.deltaTime * 3);
           pivotTransform.localPosition = pivotPosition;
           mainCamTrans.localPosition = Vector3.Lerp(mainCamTrans.localPosition, originalCameraPosition, Time.deltaTime * 3);
           protectCameraFromWallClip.FPS = false;
        }

    }
}
