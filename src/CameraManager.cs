/*
 * Cycles two cameras through three rotation layouts, one step per press of the rotate button, and
 * tells subscribers which layout is now active. Awake registers the button handler and publishes
 * this component as the static Instance; OnDestroy clears that reference and the subscribers. Each
 * step keeps each camera's current x angle and sets its roll, plus the yaw for the second camera.
 * The result is written both to the transform and to that camera controller's startRotation.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public Transform camera1;
    public CameraController cameraController1;

    public Transform camera2;
    public CameraController cameraController2;

    public Transform buttonCameraRotate;

    public delegate void SwitchState(CameraState s);
    public SwitchState SwitchCurCameraState;

    [HideInInspector]
    public CameraState state;
    private static CameraManager instance;
    public static CameraManager Instance
    {
        get
        {
            return instance;
        }
    }
    private Vector3 tempAngle;
    void Awake()
    {
        // Awake starts in FaceToFace without applying its angles, so the scene's own camera
        // rotations stay in place until the first press.
        state = CameraState.FaceToFace;//default
        instance = this;
        Z_Sprite.UIEventExtend.SetButtonClick(buttonCameraRotate, ChangeToNextState);
    }
    private void ChangeToNextState()
    {
        // The order is FaceToFace, then Crisscross, then SameSide, then back. Camera one's roll
        // goes 180, 0, -90, and camera two (yaw 180 throughout) goes 0, 0, 90. For example, a
        // press in FaceToFace turns camera one upside down.
        switch (state)
        {
            case CameraState.FaceToFace:
                state = CameraState.Crisscross;

                tempAngle = camera1.rotation.eulerAngles;
                tempAngle.z = 180;
                cameraController1.startRotation = tempAngle;
                camera1.rotation = Quaternion.Euler(tempAngle);

                tempAngle = camera2.rotation.eulerAngles;
                tempAngle.y = 180;
                tempAngle.z = 0;
                cameraController2.startRotation = tempAngle;
                camera2.rotation = Quaternion.Euler(tempAngle);
                break;
            case CameraState.Crisscross:
                state = CameraState.SameSide;

                tempAngle = camera1.rotation.eulerAngles;
                tempAngle.z = 0;
                cameraController1.startRotation = tempAngle;
                camera1.rotation = Quaternion.Euler(tempAngle);

                tempAngle = camera2.rotation.eulerAngles;
                tempAngle.y = 180;
                tempAngle.z = 0;
                cameraController2.startRotation = tempAngle;
                camera2.rotation = Quaternion.Euler(tempAngle);
                break;
            case CameraState.SameSide:
                state = CameraState.FaceToFace;

                tempAngle = camera1.rotation.eulerAngles;
                tempAngle.z = -90;
                cameraController1.startRotation = tempAngle;
                camera1.rotation = Quaternion.Euler(tempAngle);

                tempAngle = camera2.rotation.eulerAngles;
                tempAngle.y = 180;
                tempAngle.z = 90;
                cameraController2.startRotation = tempAngle;
                camera2.rotation = Quaternion.Euler(tempAngle);
                break;
        }

        // Fires after both rotations are applied and passes the state just entered; nothing is
        // sent when nobody has subscribed.
        if (SwitchCurCameraState != null)
            SwitchCurCameraState(state);
    }




    public void OnDestroy()
    {
        SwitchCurCameraState = null;
        // Instance then returns null until another CameraManager runs Awake.
        instance = null;
    }
}
