using UnityEngine;

/// <summary>
/// Camera on the menu scene that is meant to turn toward the level select object.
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
        Quaternion.Lerp(originalRotation,Quaternion.Euler(objectToLookAt.transform.position),timeToTurn);
    }
    public void AimCameraAtMainMenu() {
        
    }
}
