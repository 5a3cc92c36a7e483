using UnityEngine;

/// <summary>
/// Camera on the menu scene that turns toward the level select object and back.
/// </summary>
public class LevelSelectCam : MonoBehaviour
{
    private void Start() {
        originalRotation=transform.rotation;
    }
    [SerializeField] float timeToTurn = 2;
    [SerializeField] GameObject objectToLookAt;
    [SerializeField] Quaternion originalRotation;
    public void AimCameraAtLevelSelect() {
        transform.rotation = Quaternion.Lerp(originalRotation,Quaternion.LookRotation(objectToLookAt.transform.position-transform.position),timeToTurn);
    }
    public void AimCameraAtMainMenu() {
        transform.rotation = originalRotation;
    }
}
