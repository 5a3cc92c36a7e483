/*
 * Forwards Input System messages to gameplay: the pause action toggles the shared PauseManager,
 * and move input sets the Animator's horizontal, vertical and speed floats from the stick vector.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Control : MonoBehaviour
{
    private Animator anim;

    private void Start()
    {
        anim = GetComponent<Animator>();
    }

    private void OnPause()
    {
        PauseManager.Instance.Toggle();
    }

    private void OnMove(InputValue value)
    {
        anim.SetFloat("MoveHorizontal", value.Get<Vector2>().x);
        anim.SetFloat("MoveVertical", value.Get<Vector2>().y);
        anim.SetFloat("MoveSpeed", value.Get<Vector2>().magnitude);
    }
}
