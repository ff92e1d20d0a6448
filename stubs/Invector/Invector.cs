// Replacement for the Invector third-person character controller asset, written from the
// scripts' calls: the player's health, stamina, speeds, jump, roll, camera-state input and
// ragdoll, with no animation or physics of its own.
using UnityEngine;

namespace Invector.vCharacterController
{
    public class vThirdPersonController : MonoBehaviour
    {
        public float maxHealth = 100f;
        public float currentHealth = 100f;
        public float maxStamina = 100f;
        public float currentStamina = 100f;
        public int jumpStamina = 30;
        public int rollStamina = 25;
        public float extraGravity = -10f;
        public vMovementSpeed freeSpeed = new vMovementSpeed();
        public bool isJumping;
        public bool isRolling;

        public void Jump(bool consumeStamina)
        {
            isJumping = true;
            if (consumeStamina)
            {
                ChangeStamina(-jumpStamina);
            }
        }

        public void Roll()
        {
            isRolling = true;
            ChangeStamina(-rollStamina);
        }

        // Health and stamina change by the value and stay within 0 and their maximum.
        public void ChangeHealth(int value)
        {
            currentHealth = Mathf.Clamp(currentHealth + value, 0f, maxHealth);
        }

        public void ChangeMaxHealth(int value)
        {
            maxHealth += value;
        }

        public void ChangeStamina(int value)
        {
            currentStamina = Mathf.Clamp(currentStamina + value, 0f, maxStamina);
        }

        public void ChangeMaxStamina(int value)
        {
            maxStamina += value;
        }
    }

    public class vMovementSpeed
    {
        public float runningSpeed = 6f;
    }

    // The camera-state requests that the player's input hands to its camera.
    public class vThirdPersonInput : MonoBehaviour
    {
        public bool smoothCameraState;
        public string customCameraState;
        public string customlookAtPoint;
        public bool changeCameraState;
        public bool keepDirection;
    }

    public class vMeleeCombatInput : MonoBehaviour
    {
    }

    public class vRagdoll : MonoBehaviour
    {
        public bool inRagdoll;

        public void ActivateRagdoll()
        {
            inRagdoll = true;
        }
    }
}

namespace Invector.vCharacterController.vActions
{
    public class vGenericAction : MonoBehaviour
    {
    }
}

namespace Invector.vMelee
{
    public class vMeleeManager : MonoBehaviour
    {
    }
}

namespace Invector.vCamera
{
    public class vThirdPersonCamera : MonoBehaviour
    {
    }
}
