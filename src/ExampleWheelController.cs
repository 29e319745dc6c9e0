/*
 * Spins a Rigidbody about its local x axis with the arrow keys and feeds the resulting spin to a
 * material's _MotionAmount property every frame.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    static class Uniforms
    {
        /// <summary>
        /// The property ID is looked up once and reused, so SetFloat skips a string lookup each
        /// frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the angular speed cap so the wheel can spin up to 100 rad/s.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0.0f, 0.0f), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0.0f, 0.0f), ForceMode.Acceleration);
        }

        // The sign is flipped so UpArrow's negative torque reads positive. Spin is divided by 100
        // and clamped to ±0.25, so beyond 25 rad/s the value stops changing.
        float velocity = -m_Rigidbody.angularVelocity.x / 100f;

        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(
                    Uniforms._MotionAmount,
                    Mathf.Clamp(velocity, -0.25f, 0.25f)
                    );
        }
    }
}
