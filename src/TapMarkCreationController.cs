/*
 * On each frame the left mouse button goes down, moves tapEffect to the tapped point, pushed into
 * the scene along the camera's forward axis, and emits one particle there.
 */
using UnityEngine;
using UnityEngine.Audio;

public class TapMarkCreationController : MonoBehaviour
{
    [SerializeField] private ParticleSystem tapEffect;
    [SerializeField] private Camera _camera;

    private void Update()
    {
            if (Input.GetMouseButtonDown(0))
            {
            Vector3 pos = _camera.ScreenToWorldPoint(Input.mousePosition + _camera.transform.forward * 10);

            tapEffect.transform.position = pos;
            tapEffect.Emit(1);
        }
    }
}
