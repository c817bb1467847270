// Stand-in for The First Person's controller (TheFirstPerson.FPSController, TFPExtension, TFPData,
// TFPInfo): looks, walks and jumps from Unity's input, then calls its extensions. Written from its
// callers (EndLevel, PauseMenu, JumpSound) and the host, not from the asset's code.
using UnityEngine;

namespace TheFirstPerson
{
    public class TFPData
    {
        public bool jumping;
        public bool grounded;
        public float timeSinceGrounded;
    }

    public class TFPInfo { }

    public class TFPExtension : MonoBehaviour
    {
        public virtual void ExPostUpdate(ref TFPData data, TFPInfo info) { }
    }

    public class FPSController : MonoBehaviour
    {
        public bool mouseLookEnabled = true;
        public float mouseSensitivity = 1f;
        public float moveSpeed = 5f;
        public float jumpSpeed = 5f;
        /// <summary>How far below the feet (the transform's position) the ground is looked for.</summary>
        public float groundCheckDistance = 0.1f;
        public Transform cam;

        private TFPData data = new TFPData();
        private TFPInfo info = new TFPInfo();
        private float pitch;

        void Start()
        {
            if (cam == null && GetComponentInChildren<Camera>() is Camera c) cam = c.transform;
        }

        void Update()
        {
            if (mouseLookEnabled)
            {
                transform.rotation = transform.rotation * Quaternion.Euler(0, Input.GetAxis("Mouse X") * mouseSensitivity, 0);
                pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * mouseSensitivity, -89f, 89f);
                if (cam != null) cam.localRotation = Quaternion.Euler(pitch, 0, 0);
            }

            Vector3 forward = transform.forward;
            forward.y = 0;
            Vector3 right = transform.right;
            right.y = 0;
            Vector3 move = forward.normalized * Input.GetAxis("Vertical") + right.normalized * Input.GetAxis("Horizontal");
            if (move.sqrMagnitude > 1) move = move.normalized;
            transform.position += move * moveSpeed * Time.deltaTime;

            Rigidbody rb = GetComponent<Rigidbody>();
            bool rising = rb != null && rb.velocity.y > 0.01f;
            data.grounded = !rising && Physics.Raycast(transform.position + Vector3.up * 0.5f, Vector3.down, 0.5f + groundCheckDistance);
            if (data.grounded)
            {
                data.jumping = false;
                data.timeSinceGrounded = 0;
            }
            if (Input.GetKeyDown(KeyCode.Space) && data.grounded && rb != null)
            {
                rb.velocity = new Vector3(rb.velocity.x, jumpSpeed, rb.velocity.z);
                data.jumping = true;
                data.grounded = false;
            }
            if (!data.grounded) data.timeSinceGrounded += Time.deltaTime;

            foreach (TFPExtension extension in Extensions())
                extension.ExPostUpdate(ref data, info);
        }

        TFPExtension[] Extensions()
        {
            return System.Array.FindAll(gameObject.GetComponentsInChildren<TFPExtension>(), e => e.gameObject == gameObject && e.enabled);
        }
    }
}
