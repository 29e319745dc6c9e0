/*
 * Moves the player with a CharacterController from the on-screen joystick, turning toward the
 * input direction. Gravity and jumping share one vertical speed, gravityForce. Update stops doing
 * anything once CharacterCombat.isdead is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterMechanics : MonoBehaviour
{
    public float speedMove;
    public float jumpPower;
    float gravityForce;
    Vector3 moveVector;

    CharacterController ch_controller;
    Animator ch_animator;

    MobileController mContr;
    void Start()
    {
        ch_controller = GetComponent<CharacterController>();
        ch_animator = GetComponent<CharacterCombat>().PlayerAnimation;
        mContr = GameObject.FindGameObjectWithTag("Joystick").GetComponent<MobileController>();
        // A position stored by the "prevlevel" trigger places the player there; all zero keeps the
        // scene's own start.
        Vector3 savedPosition = new Vector3(PlayerPrefs.GetFloat("SavePosX"), PlayerPrefs.GetFloat("SavePosY"), PlayerPrefs.GetFloat("SavePosZ"));
        if (savedPosition != Vector3.zero)
        {
            transform.position = savedPosition;
        }
    }

    void Update()
    {
        if (!CharacterCombat.isdead)
        {
            CharacterMove();
            GamingGravity();
        }
    }

    private void CharacterMove()
    {
        moveVector = Vector3.zero;
        moveVector.x = mContr.Horizontal() * speedMove;
        moveVector.z = mContr.Vertical() * speedMove;

        if ((Vector3.Angle(Vector3.forward, moveVector) > 1f) || Vector3.Angle(Vector3.forward, moveVector) == 0)
        {
            Vector3 direct = Vector3.RotateTowards(transform.forward, moveVector, speedMove, 0f);
            transform.rotation = Quaternion.LookRotation(direct);
        }
        // GamingGravity runs after Move in the same Update, so each frame moves with the previous
        // frame's vertical speed.
        moveVector.y = gravityForce;
        ch_controller.Move(moveVector * Time.deltaTime);
    }

    private void GamingGravity()
    {
        if (!ch_controller.isGrounded)
        {
            gravityForce -= 10 * Time.deltaTime;
        }
        else
        {
            // On the ground the speed is held at -1 so the controller keeps pressing down and
            // isGrounded keeps reporting contact. In the air it falls by 10 per second each
            // second.
            gravityForce = -1;
        }
    }

    public void Jump()
    {
        if (ch_controller.isGrounded)
        {
            // A jump only sets the upward speed, which GamingGravity then decays. For example, a
            // jumpPower of 5 reaches zero after 0.5 s.
            gravityForce = jumpPower;
            ch_animator.SetTrigger("jump");
        }
    }
}
