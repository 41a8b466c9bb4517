// Stand-in for the game's own code (H3VR, namespace FistVR), which can't be had here: the scene's
// events, the player body, the movement manager and hands, the wrist menu and the object dictionary.
// Only what the plug-in and the example call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FistVR
{
    public static class GM
    {
        public static FVRSceneSettings CurrentSceneSettings;
        public static FVRPlayerBody CurrentPlayerBody;
        public static FVRMovementManager CurrentMovementManager;
    }

    public class FVRSceneSettings : MonoBehaviour
    {
        public event Action<float> PlayerTookDamageEvent;
        public event Action<bool> PlayerDeathEvent;
        public event Action<PowerupType> PowerupUseEvent;

        public void OnPlayerTookDamage(float percentOfLife) => PlayerTookDamageEvent?.Invoke(percentOfLife);
        public void OnPlayerDeath(bool killedSelf) => PlayerDeathEvent?.Invoke(killedSelf);
        public void OnPowerupUse(PowerupType type) => PowerupUseEvent?.Invoke(type);
    }

    public class FVRPlayerBody : MonoBehaviour
    {
        public float Health;
        public float m_startingHealth;
        public Transform Head;
        public Transform LeftHand;
        public bool m_isMuscleMeat, m_isWeakMeat, m_isDamPowerUp, m_isDamPowerDown;
        public float m_muscleMeatPower = 1f, m_damageMult = 1f;
        public float m_buffTime_MuscleMeat, m_debuffTime_WeakMeat, m_buffTime_DamPowerUp, m_debuffTime_DamPowerDown;

        // The player is hit for percentOfLife of starting health; at no health the player dies.
        public void TakeDamage(float percentOfLife)
        {
            Health -= m_startingHealth * percentOfLife;
            GM.CurrentSceneSettings.OnPlayerTookDamage(percentOfLife);
            if (Health <= 0f) KillPlayer(false);
        }

        public void KillPlayer(bool killedSelf) => GM.CurrentSceneSettings.OnPlayerDeath(killedSelf);

        // Each buff timer counts down and ends its buff at zero.
        void Update()
        {
            float dt = Time.deltaTime;
            if (m_isMuscleMeat && (m_buffTime_MuscleMeat -= dt) <= 0f) { m_isMuscleMeat = false; m_muscleMeatPower = 1f; }
            if (m_isWeakMeat && (m_debuffTime_WeakMeat -= dt) <= 0f) { m_isWeakMeat = false; m_muscleMeatPower = 1f; }
            if (m_isDamPowerUp && (m_buffTime_DamPowerUp -= dt) <= 0f) { m_isDamPowerUp = false; m_damageMult = 1f; }
            if (m_isDamPowerDown && (m_debuffTime_DamPowerDown -= dt) <= 0f) { m_isDamPowerDown = false; m_damageMult = 1f; }
        }
    }

    public class FVRMovementManager : MonoBehaviour
    {
        public enum MovementMode { Teleport, TwoAxis, ArmSwinger }

        public MovementMode Mode;
        public Vector3 m_twoAxisVelocity, m_armSwingerVelocity;
        public bool m_twoAxisGrounded = true, m_armSwingerGrounded = true;
        public FVRViveHand[] Hands;
        // The player's movement input, and the metres still to fall: set by the host.
        public Vector3 MoveInput;
        public float FallDistance;
        const float FallSpeed = 20f;

        // Each frame the input becomes the velocity; while falling, the current mode reports it.
        void Update()
        {
            bool grounded = FallDistance <= 0f;
            Vector3 velocity = MoveInput;
            if (!grounded)
            {
                velocity.y = -FallSpeed;
                float step = Mathf.Min(FallDistance, FallSpeed * Time.deltaTime);
                FallDistance -= step;
                GM.CurrentPlayerBody.Head.position.y -= step;
                foreach (FVRViveHand hand in Hands) hand.transform.position.y -= step;
            }
            m_twoAxisVelocity = m_armSwingerVelocity = MoveInput;
            m_twoAxisGrounded = m_armSwingerGrounded = true;
            if (Mode == MovementMode.TwoAxis) { m_twoAxisVelocity = velocity; m_twoAxisGrounded = grounded; }
            if (Mode == MovementMode.ArmSwinger) { m_armSwingerVelocity = velocity; m_armSwingerGrounded = grounded; }
        }
    }

    public class FVRViveHand : MonoBehaviour
    {
        public Transform PoseOverride;
        public bool IsThisTheRightHand;
        public FVRPhysicalObject CurrentInteractable;

        public void ForceSetInteractable(FVRPhysicalObject item) => CurrentInteractable = item;
    }

    public class FVRPhysicalObject : MonoBehaviour
    {
        public FVRViveHand m_hand;
    }

    public class FVRWristMenu : MonoBehaviour
    {
        public bool m_isActive;
        public FVRViveHand m_currentHand;
    }

    // The game's powerup types; the plug-in only uses their numbers.
    public enum PowerupType { }

    // The game's object dictionary by ID.
    public static class IM
    {
        public static readonly Dictionary<string, FVRObject> OD = new Dictionary<string, FVRObject>();
    }

    public class FVRObject
    {
        public GameObject Prefab; // what the asset bundle loaded

        public AnvilCallback<GameObject> GetGameObjectAsync() => new AnvilCallback<GameObject>(Prefab);
    }

    // The game's loading callback; here the asset is loaded at once.
    public class AnvilCallback<T>
    {
        public T Result { get; }
        public AnvilCallback(T result) => Result = result;
    }
}
