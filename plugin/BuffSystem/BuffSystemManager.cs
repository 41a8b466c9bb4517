using EF.Essential.BuffSystem;
using EF.Essential.PostSystem;
using EF.VoiceSystem;
using FistVR;
using Sodalite.Api;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EF.BuffSystem
{

    /// <summary>
    /// Per-scene owner of all buff state. Game events and consumables add entries, and Update turns
    /// the summed levels into changes to health, damage, movement, hand pose and post-processing
    /// values.
    /// </summary>
    public class Manager : MonoBehaviour
    {

        //Post Change Listener---------------------------------  //CL = Change Listener

        ///<summary>
        ///Pain Effect Post Change Value
        ///</summary>
        private PostFloatChange PainCL_rbcount;
        ///<summary>
        ///Pain Effect Post Change Value
        ///</summary>
        private PostFloatChange PainCL_rbdesat;
        ///<summary>
        ///Pain Effect Post Change Value
        ///</summary>
        private PostFloatChange PainCL_rbdist;
        ///<summary>
        ///Pain Effect Post Change Value
        ///</summary>
        private PostFloatChange PainCL_brightness;

        ///<summary>
        ///LowHealth Effect Post Change Value
        ///</summary>
        private PostFloatChange LowHealthCL_lowhealthenable;
        ///<summary>
        ///LowHealth Effect Post Change Value
        ///</summary>
        private PostFloatChange LowHealthCL_saturation;

        ///<summary>
        ///Tunnelvision Effect Post Change Value
        ///</summary>
        private PostFloatChange TunnelvisionCL_tunnelvisionenable;

        ///<summary>
        ///Painkillers Effect Post Change Value
        ///</summary>
        private PostFloatChange PainkillersCL_brightness;
        ///<summary>
        ///Painkillers Effect Post Change Value
        ///</summary>
        private PostFloatChange PainkillersCL_lsscale;
        ///<summary>
        ///Painkillers Effect Post Change Value
        ///</summary>
        private PostFloatChange PainkillersCL_lscount;

        ///<summary>
        ///Bleeding Effect Post Change Value
        ///</summary>
        private PostFloatChange BleedingCL_distortstrength;

        ///<summary>
        ///Tremor Effect Post Change Value
        ///</summary>
        private PostFloatChange TremorCL_tremorenable;

        //Mod Config Object----------------------------------
        private EF_BuffSystem_GlobalObject ConfigObj;

        //Game Assist --------------------------------------
        //Health Statement
        private float StoredPlayerMaxHealth = 0f;
        private float CurrentPlayerMaxHealth = 0f;

        //Update Rate Calc
        private float timer = 0f;
        /// <summary>
        /// This is 1/15 s, about 0.0667. Every timed value decays by this fixed step per tick, not
        /// by the real elapsed time.
        /// </summary>
        private float UpdateRate = 1f / 15f;

        //Buff effect Statement
        ///<summary>
        ///CurrentBuff Statement
        ///</summary>
        public BuffStat CurrentBuffEffect = new BuffStat(); //Current BuffEffect Storage

        ///<summary>
        ///DelayBuff Statement
        ///</summary>
        private List< BuffEffectWithDelayTime > DelayedBuffList = new List< BuffEffectWithDelayTime >(); //Storage the timer

        //Post Processing List Object-------------------------
        private GlobalPostChangeList TargetGlobalPostCL = GlobalPostChangeList.GetInstance();

        //Assist Objects--------------------------------------
        public EF_VoiceSystem VoiceSystem = null;

        //Buff & Debuff Effect Value
        ///<summary>
        ///This frame Pain Level
        ///</summary>
        public int ThisFramePainLevel = 0;
        ///<summary>
        ///This frame Pain Level
        ///</summary>
        public float ThisFramePainTime = 0f;
        ///<summary>
        ///This frame Bleeding Level
        ///</summary>
        public int ThisFrameBleedingLevel = 0;
        ///<summary>
        ///This frame Bleeding Level
        ///</summary>
        public float ThisFrameBleedingTime = 0f;
        ///<summary>
        ///This frame SpeedUp Level
        ///</summary>
        public int ThisFrameSpeedUpLevel = 0;
        ///<summary>
        ///This frame SpeedUp Level
        ///</summary>
        public float ThisFrameSpeedUpTime = 0f;
        ///<summary>
        ///This frame StrengthUp Level
        ///</summary>
        public int ThisFrameStrengthUpLevel = 0;
        ///<summary>
        ///This frame StrengthUp Level
        ///</summary>
        public float ThisFrameStrengthUpTime = 0f;
        ///<summary>
        ///This frame ContinuedHeal Level
        ///</summary>
        public int ThisFrameContinuedHealLevel = 0;
        ///<summary>
        ///This frame ContinuedHeal Level
        ///</summary>
        public float ThisFrameContinuedHealTime = 0f;
        ///<summary>
        ///This frame DamageResist Level
        ///</summary>
        public int ThisFrameDamageResistLevel = 0;
        ///<summary>
        ///This frame DamageResist Level
        ///</summary>
        public float ThisFrameDamageResistTime = 0f;
        ///<summary>
        ///This frame DamageScaler Level
        ///</summary>
        public int ThisFrameDamageScalerLevel = 0;
        ///<summary>
        ///This frame DamageScaler Level
        ///</summary>
        public float ThisFrameDamageScalerTime = 0f;
        ///<summary>
        ///This frame AddMaxHealth Level
        ///</summary>
        public int ThisFrameAddMaxHealthLevel = 0;
        ///<summary>
        ///This frame AddMaxHealth Level
        ///</summary>
        public float ThisFrameAddMaxHealthTime = 0f;

        // **** The Logic of Buff System Operate **************************************
        //  This mod did not directly influence the game logic (like damage, velocity, etc.).
        //  The game logic influenced by this mod is performed through a statement - buff conversion -
        //  game logic Modification. 
        //  All level buffs are stored by lists, each entry with a level buff and a time.
        //  The game calls the total level of this type of buff, through buff-based calculations,
        //  directly modifying the values in the game to achieve some gameplay influence.
        // ***** The Way to do it *********************************************************
        //  1. First, we need the software lifecycle is maintain under the fistvr game,
        //      coz if the system end, the game will not able to record buff system status.
        //      This lead to a plugin that using loader method to direct link this mod with fistvr game system.
        //  2. The Manager class is used for logical statement of this mod, 
        //      Manager Class Share the fistvr MonoBehavior that quote with some game logic change.
        //  3. All GameLogic change are complete in Update Function In the s MonoBehavior.
        //      fistvr will launch update function in per refresh of game environment.
        //  4. Updtae in per 60Hz is too high, we need to do some calculations that not required in per 60Hz.
        //      Here A simpler timers used.





        // **** Checking About the system status *******************************************
        // This function is to check when this system start to run, so will run once.  
        public void Start()
        {
            ConfigObj = EF_BuffSystem_GlobalObject.GetInstance();

            //Link the system with the fistvr game obtion Event
            GM.CurrentSceneSettings.PlayerTookDamageEvent -= DamageEvent;
            // Removing before adding keeps a repeated Start from subscribing the same handler
            // twice.
            GM.CurrentSceneSettings.PlayerTookDamageEvent += DamageEvent;
            GM.CurrentSceneSettings.PlayerDeathEvent -= DeathEvent;
            GM.CurrentSceneSettings.PlayerDeathEvent += DeathEvent;
            GM.CurrentSceneSettings.PowerupUseEvent -= PowerupEvent;
            GM.CurrentSceneSettings.PowerupUseEvent += PowerupEvent;

            //Get Startup environment
            StoredPlayerMaxHealth = GM.CurrentPlayerBody.m_startingHealth;
            // This is the base max health that buff percentages scale from. CurrentPlayerMaxHealth
            // holds the value this class last wrote, used to spot outside changes.
            CurrentPlayerMaxHealth = GM.CurrentPlayerBody.m_startingHealth;

            //Assign Each Post Processing CL Objects
            AssignPostCLObj();

            //Initialize Current Buff Effect
            ResetCurrentBuffEffect();

            Console.Write("BuffSystem:Start");
        }
        private void OnDestroy() //Game End
        {
            //Returnthe Game
            UnassignPostCLObj();

            Console.Write("BuffSystem:Destroy");
        }
        // When start To Run : Defined Game Environment - Defined Value & Link Event With Game Environment
        // After Defined : Update Private Function will keep running per framrate.





        /// <summary>
        /// Assign values of Post CL Objects
        /// </summary>
        public void AssignPostCLObj() //(In Initilization Function)
            //This part of codes is to Catch All Post Functions From the Post Function Listener Object.
            //We need those function, to support a change about the players vision - Buff Effect 
            //Add an empty post will do not change any post visual.
            //Modifying the post will make the post change in target function.
            //This code handling the value that need to be modified later by different buff calculations.
            //By modifing the values stated here to directly modify the post effect changing.
        {
            //Pain Effect Post Change Value
            PainCL_rbcount = new PostFloatChange();
            // Each effect owns its own entry in the shared lists and writes only its own Value.
            // UnassignPostCLObj must remove exactly these instances when the manager goes away.
            TargetGlobalPostCL.CL_rbcount.Add(PainCL_rbcount);
            PainCL_rbdesat = new PostFloatChange();
            TargetGlobalPostCL.CL_rbdesat.Add(PainCL_rbdesat);
            PainCL_rbdist = new PostFloatChange();
            TargetGlobalPostCL.CL_rbdist.Add(PainCL_rbdist);
            PainCL_brightness = new PostFloatChange();
            TargetGlobalPostCL.CL_brightness.Add(PainCL_brightness);

            //LowHealth Effect Post Change Value
            LowHealthCL_lowhealthenable = new PostFloatChange();
            TargetGlobalPostCL.CL_lowhealthenable.Add(LowHealthCL_lowhealthenable);
            LowHealthCL_saturation = new PostFloatChange();
            TargetGlobalPostCL.CL_saturation.Add(LowHealthCL_saturation);

            //Tunnelvision Effect Post Change Value
            TunnelvisionCL_tunnelvisionenable = new PostFloatChange();
            TargetGlobalPostCL.CL_tunnelvisionenable.Add(TunnelvisionCL_tunnelvisionenable);

            //Painkillers Effect Post Change Value
            PainkillersCL_brightness = new PostFloatChange();
            // Pain and painkillers each add a separate entry to CL_brightness, so each can be
            // zeroed or removed without touching the other.
            TargetGlobalPostCL.CL_brightness.Add(PainkillersCL_brightness);
            PainkillersCL_lsscale = new PostFloatChange();
            TargetGlobalPostCL.CL_lsscale.Add(PainkillersCL_lsscale);
            PainkillersCL_lscount = new PostFloatChange();
            TargetGlobalPostCL.CL_lscount.Add(PainkillersCL_lscount);

            //Bleeding Effect Post Change Value
            BleedingCL_distortstrength = new PostFloatChange();
            TargetGlobalPostCL.CL_distortstrength.Add(BleedingCL_distortstrength);

            //Tremor Effect Post Change Value
            TremorCL_tremorenable = new PostFloatChange();
            TargetGlobalPostCL.CL_tremorenable.Add(TremorCL_tremorenable);
        }
        /// <summary>
        /// Unassign Values of Post CL Objects
        /// </summary>
        public void UnassignPostCLObj() //(On Destroy Function)
        {
            //Pain Effect Post Change Value
            TargetGlobalPostCL.CL_rbcount.Remove(PainCL_rbcount);
            TargetGlobalPostCL.CL_rbdesat.Remove(PainCL_rbdesat);
            TargetGlobalPostCL.CL_rbdist.Remove(PainCL_rbdist);
            TargetGlobalPostCL.CL_brightness.Remove(PainCL_brightness);

            //LowHealth Effect Post Change Value
            TargetGlobalPostCL.CL_lowhealthenable.Remove(LowHealthCL_lowhealthenable);
            TargetGlobalPostCL.CL_saturation.Remove(LowHealthCL_saturation);

            //Tunnelvision Effect Post Change Value
            TargetGlobalPostCL.CL_tunnelvisionenable.Remove(TunnelvisionCL_tunnelvisionenable);

            //Painkillers Effect Post Change Value
            TargetGlobalPostCL.CL_brightness.Remove(PainkillersCL_brightness);
            TargetGlobalPostCL.CL_lsscale.Remove(PainkillersCL_lsscale);
            TargetGlobalPostCL.CL_lscount.Remove(PainkillersCL_lscount);

            //Bleeding Effect Post Change Value
            TargetGlobalPostCL.CL_distortstrength.Remove(BleedingCL_distortstrength);

            //Tremor Effect Post Change Value
            TargetGlobalPostCL.CL_tremorenable.Remove(TremorCL_tremorenable);
        }





        //--------------------------------------------------
        // BuffSystem Function below

        /// <summary>
        /// Refresh Buff Effect to empty with empty list
        /// </summary>
        private void ResetCurrentBuffEffect()
        {
            // Replacing the whole BuffStat drops every timer and list at once. The lists are
            // created here so later Add, Clear and foreach calls never meet null.
            CurrentBuffEffect = new BuffStat();
            //List need recall to get rid of null pointer exception
            CurrentBuffEffect.BleedingList = new List<LevelBuff>();
            CurrentBuffEffect.PainList = new List<LevelBuff>();
            CurrentBuffEffect.ContinuedHealList = new List<LevelBuff>();
            CurrentBuffEffect.DamageResistList = new List<LevelBuff>();
            CurrentBuffEffect.DamageScalerList = new List<LevelBuff>();
            CurrentBuffEffect.SpeedUpList = new List<LevelBuff>();
            CurrentBuffEffect.StrengthUpList = new List<LevelBuff>();
            CurrentBuffEffect.AddMaxHealthList = new List<LevelBuff>();
        }
        /// <summary>
        /// Launch a fistvr update event that related to buff system statement
        /// </summary>
        public void Update()
        {
            //Assit Function for Opening menu in wrist
            UpdateSelf();

            //Check if this frame find max health in current player body is changed
            UpdateMaxHealthChangeDetect();

            //Update Timer and calc updaterate function 15 times per second
            timer += Time.deltaTime;
            // There is at most one tick per frame. A long frame leaves the remainder in timer, so
            // a backlog is worked off over the next frames.
            if (timer > UpdateRate)
            {
                timer -= UpdateRate;

                // Totals are read before the timers decay, so an entry that expires in this tick
                // still counts once more.
                UpdateLevelBuffInformation();
                // Delayed effects that fire here are added before UpdateBuffStat, so their first
                // decay happens in the same tick.
                UpdateDelayedBuffList();
                UpdateBuffStat();

                UpdateBuffEffect_LowRate();
            }

            // Landing detection and the per-frame effects run every frame because they react to
            // movement and hand pose.
            UpdateFractureDetect();

            UpdateBuffEffect_HighRate();
        }       
        /// <summary>
        /// Check if this frame find max health in current player body is changed
        /// </summary>
        private void UpdateMaxHealthChangeDetect()
        {
            // If m_startingHealth differs from the value last written here, something else in the
            // level changed it. That value becomes the new base, and the buffs are applied on top
            // of it again.
            if (GM.CurrentPlayerBody.m_startingHealth != CurrentPlayerMaxHealth)
            {
                Console.Write("BuffSystem : Detect other max health changing in level.");
                StoredPlayerMaxHealth = GM.CurrentPlayerBody.m_startingHealth;
                CalcMaxHealthChanging();
            }
        }
        ///<summary>
        ///calc higher refresh rate, will be call per frame
        ///</summary>
        private void UpdateBuffEffect_HighRate()
        {
            CalcVelocity();
            CalcTremorHand();
        }
        /// <summary>
        /// Launch DelayTime Event that load from the buff system item list
        /// </summary>
        private void UpdateDelayedBuffList()
        {
            // All delays shrink first. Then at most one due entry fires per tick, because removing
            // from the list ends the enumeration. Any other due entries fire on later ticks.
            foreach (BuffEffectWithDelayTime TargetBF in DelayedBuffList)
            {
                TargetBF.LastTime -= UpdateRate;
            }
            foreach (BuffEffectWithDelayTime TargetBF in DelayedBuffList)
            {
                if (TargetBF.LastTime <= 0)
                {
                    AssignNewBuffEffect(TargetBF.BE);
                    DelayedBuffList.Remove(TargetBF);
                    break;
                }
            }
        }

        /// <summary>
        /// This marks a height that has not been sampled yet; the first call only records the head
        /// height.
        /// </summary>
        private float IntoAirHeight = -114514f;
        /// <summary>
        /// Check if player jump into the air
        /// </summary>
        private void UpdateFractureDetect()
        {
            //Check into air for fracture
            if (IntoAirHeight == -114514f)
            {
                IntoAirHeight = GM.CurrentPlayerBody.Head.position.y;
            }
            else
            {
                // The height is tracked per locomotion mode. Landing lower than the reference by
                // more than FractureHeight adds a fracture, and any other mode just follows the
                // head.
                switch (GM.CurrentMovementManager.Mode)
                {
                    //Movement With hands Onboard
                    case FVRMovementManager.MovementMode.TwoAxis:
                        Console.Write(GM.CurrentMovementManager.m_twoAxisVelocity.y);
                        // The reference follows the head while rising or falling slower than 4 per
                        // second. Past that it freezes, so the drop is measured from about where
                        // the fall sped up.
                        if (GM.CurrentMovementManager.m_twoAxisVelocity.y > -4 && GM.CurrentMovementManager.m_twoAxisGrounded == false)
                        {
                            IntoAirHeight = GM.CurrentPlayerBody.Head.position.y;
                        }
                        if (GM.CurrentMovementManager.m_twoAxisGrounded == true)
                        {
                            if (GM.CurrentPlayerBody.Head.position.y < IntoAirHeight)
                            {
                                if (IntoAirHeight - GM.CurrentPlayerBody.Head.position.y > ConfigObj.Config.FractureHeight)
                                {
                                    BuffEffect TargetBE = new BuffEffect();
                                    TargetBE.isFracture = true;
                                    TargetBE.FractureTime = ConfigObj.Config.FractureTime;
                                    AssignNewBuffEffect(TargetBE);
                                }
                            }
                            // The reference is reset on every grounded frame, so stairs and slopes
                            // are measured step by step rather than as one fall.
                            IntoAirHeight = GM.CurrentPlayerBody.Head.position.y;
                        }
                        break;
                    //Arm Swinger Movement
                    case FVRMovementManager.MovementMode.ArmSwinger:
                        if (GM.CurrentMovementManager.m_armSwingerVelocity.y > -4 && GM.CurrentMovementManager.m_armSwingerGrounded == false)
                        {
                            IntoAirHeight = GM.CurrentPlayerBody.Head.position.y;
                        }
                        if (GM.CurrentMovementManager.m_armSwingerGrounded == true)
                        {
                            if (GM.CurrentPlayerBody.Head.position.y < IntoAirHeight)
                            {
                                if (IntoAirHeight - GM.CurrentPlayerBody.Head.position.y > ConfigObj.Config.FractureHeight)
                                {
                                    BuffEffect TargetBE = new BuffEffect();
                                    TargetBE.isFracture = true;
                                    TargetBE.FractureTime = ConfigObj.Config.FractureTime;
                                    AssignNewBuffEffect(TargetBE);
                                }
                            }
                            IntoAirHeight = GM.CurrentPlayerBody.Head.position.y;
                        }
                        break;
                    default:
                        IntoAirHeight = GM.CurrentPlayerBody.Head.position.y;
                        break;
                }
            }
        }
        public void UpdateSelf()
        {
            // While the wrist menu is open this object follows it, placed to one side depending on
            // which hand holds the menu. When the menu is closed it is parked far away.
            if (WristMenuAPI.Instance.m_isActive)
            {
                //If Yes Open the menu - move this gameobject into a right pos in front of wrist menu
                if (WristMenuAPI.Instance.m_currentHand.IsThisTheRightHand)
                {
                    transform.position = WristMenuAPI.Instance.gameObject.transform.position + (WristMenuAPI.Instance.gameObject.transform.forward * -0f) + (WristMenuAPI.Instance.gameObject.transform.right * -0.267f) + (WristMenuAPI.Instance.gameObject.transform.up * .05f);
                    // Rotates the object −90 degrees about the menu's local X axis.
                    Quaternion q = Quaternion.AngleAxis(-90, new Vector3(1, 0, 0));
                    transform.rotation = WristMenuAPI.Instance.gameObject.transform.rotation * q;
                }
                else
                {
                    transform.position = WristMenuAPI.Instance.gameObject.transform.position + (WristMenuAPI.Instance.gameObject.transform.forward * -0f) + (WristMenuAPI.Instance.gameObject.transform.right * 0.06f) + (WristMenuAPI.Instance.gameObject.transform.up * .05f);
                    Quaternion q = Quaternion.AngleAxis(-90, new Vector3(1, 0, 0));
                    transform.rotation = WristMenuAPI.Instance.gameObject.transform.rotation * q;
                }
            }
            else
            {
                transform.position = new Vector3(10000f, 10000f, 500f);
            }
        }
        /// <summary>
        /// Assist Function to change of buff time
        /// </summary>
        public void UpdateBuffStat()
        {
            // Flag buffs count down by the fixed tick step. At zero the flag clears and the time
            // is pinned to 0, so a later stack starts from zero.
            if (CurrentBuffEffect.isBleedingKillers == true)
            {
                CurrentBuffEffect.BleedingKillersTime -= UpdateRate;
                if (CurrentBuffEffect.BleedingKillersTime <= 0f)
                {
                    CurrentBuffEffect.BleedingKillersTime = 0f;
                    CurrentBuffEffect.isBleedingKillers = false;
                }
            }
            if (CurrentBuffEffect.isLowHealthKillers == true)
            {
                CurrentBuffEffect.LowHealthKillersTime -= UpdateRate;
                if (CurrentBuffEffect.LowHealthKillersTime <= 0f)
                {
                    CurrentBuffEffect.LowHealthKillersTime = 0f;
                    CurrentBuffEffect.isLowHealthKillers = false;
                }
            }
            if (CurrentBuffEffect.isTremor == true)
            {
                CurrentBuffEffect.TremorTime -= UpdateRate;
                if (CurrentBuffEffect.TremorTime <= 0f)
                {
                    CurrentBuffEffect.TremorTime = 0f;
                    CurrentBuffEffect.isTremor = false;
                }
            }
            if (CurrentBuffEffect.isFracture == true)
            {
                CurrentBuffEffect.FractureTime -= UpdateRate;
                if (CurrentBuffEffect.FractureTime <= 0f)
                {
                    CurrentBuffEffect.FractureTime = 0f;
                    CurrentBuffEffect.isFracture = false;
                }
            }
            if (CurrentBuffEffect.isTunnelvision == true)
            {
                CurrentBuffEffect.TunnelvisionTime -= UpdateRate;
                if (CurrentBuffEffect.TunnelvisionTime <= 0f)
                {
                    CurrentBuffEffect.TunnelvisionTime = 0f;
                    CurrentBuffEffect.isTunnelvision = false;
                }
            }
            if (CurrentBuffEffect.isPainkillers == true)
            {
                CurrentBuffEffect.PainkillersTime -= UpdateRate;
                if (CurrentBuffEffect.PainkillersTime <= 0f)
                {
                    CurrentBuffEffect.PainkillersTime = 0f;
                    CurrentBuffEffect.isPainkillers = false;
                }
            }
            // Each list call removes at most one expired entry.
            LevelBuffListUpdate(CurrentBuffEffect.PainList);
            LevelBuffListUpdate(CurrentBuffEffect.BleedingList);
            LevelBuffListUpdate(CurrentBuffEffect.SpeedUpList);
            LevelBuffListUpdate(CurrentBuffEffect.StrengthUpList);
            LevelBuffListUpdate(CurrentBuffEffect.ContinuedHealList);
            LevelBuffListUpdate(CurrentBuffEffect.DamageResistList);
            LevelBuffListUpdate(CurrentBuffEffect.DamageScalerList);
            LevelBuffListUpdate(CurrentBuffEffect.AddMaxHealthList);
        }
        public void UpdateLevelBuffInformation()
        {
            // Each kind is clamped to its configured range. Bleeding has a floor of 0, and pain is
            // fixed to 0 to 5.
            GetTotalLevelFromList(CurrentBuffEffect.DamageResistList, ConfigObj.Config.DamageResistMinLevel, ConfigObj.Config.DamageResistMaxLevel, out ThisFrameDamageResistLevel, out ThisFrameDamageResistTime);
            GetTotalLevelFromList(CurrentBuffEffect.StrengthUpList, ConfigObj.Config.StrengthUpMinLevel, ConfigObj.Config.StrengthUpMaxLevel, out ThisFrameStrengthUpLevel, out ThisFrameStrengthUpTime);
            GetTotalLevelFromList(CurrentBuffEffect.DamageScalerList, ConfigObj.Config.DamageScalerMinLevel, ConfigObj.Config.DamageScalerMaxLevel, out ThisFrameDamageScalerLevel, out ThisFrameDamageScalerTime);
            GetTotalLevelFromList(CurrentBuffEffect.AddMaxHealthList, ConfigObj.Config.AddMaxHealthMinLevel, ConfigObj.Config.AddMaxHealthMaxLevel, out ThisFrameAddMaxHealthLevel, out ThisFrameAddMaxHealthTime);
            GetTotalLevelFromList(CurrentBuffEffect.SpeedUpList, ConfigObj.Config.SpeedUpMinLevel, ConfigObj.Config.SpeedUpMaxLevel, out ThisFrameSpeedUpLevel, out ThisFrameSpeedUpTime);
            GetTotalLevelFromList(CurrentBuffEffect.BleedingList, 0, ConfigObj.Config.BleedingMaxLevel, out ThisFrameBleedingLevel, out ThisFrameBleedingTime);
            GetTotalLevelFromList(CurrentBuffEffect.ContinuedHealList, ConfigObj.Config.ContinuedHealMinLevel, ConfigObj.Config.ContinuedHealMaxLevel, out ThisFrameContinuedHealLevel, out ThisFrameContinuedHealTime);
            GetTotalLevelFromList(CurrentBuffEffect.PainList, 0, 5, out ThisFramePainLevel, out ThisFramePainTime);
        }
        public void UpdateBuffEffect_LowRate()
        {
            CalcStrengthUpBuff();

            CalcBleeding();
            CalcContinuedHeal();
            CalcLowHealthEffect();
            CalcPainEffect();
            CalcTremorEffect();
            CalcTunnelvisionEffect();
            CalcPainkillerEffect();
            CalcDamageScalerBuff();

            // Max health is recalculated every tick, so new or expired AddMaxHealth entries and
            // damage reductions take effect.
            CalcMaxHealthChanging();
        }

        //----------------------------------------------
        //Event Function

        /// <summary>
        /// This event launch when player grab object, this event is to get buff data enter the buff system
        /// </summary>
        /// <param name="type"></param>
        private void PowerupEvent(PowerupType type)
        {
            // Powerup types map to buff items by their int value, and types with no entry are
            // ignored. The immediate effect always applies, while the delayed one is queued only
            // when its delay is positive.
            if (GlobalBuffItemList.GetInstance().List.ContainsKey((int)type))
            {
                BuffItem TargetBuff = GlobalBuffItemList.GetInstance().List[(int)type];
                if (TargetBuff.DelayedEffectTime > 0)
                {
                    BuffEffectWithDelayTime DelayedBuff = new BuffEffectWithDelayTime();
                    DelayedBuff.LastTime = TargetBuff.DelayedEffectTime;
                    DelayedBuff.BE = TargetBuff.DelayedEffect;
                    this.DelayedBuffList.Add(DelayedBuff);
                }
                AssignNewBuffEffect(TargetBuff.Effect);
            }
        }
        /// <summary>
        /// This Event is to clear all status when player death.
        /// </summary>
        /// <param name="killedself"></param>
       private void DeathEvent(bool killedself)
        {
            // Death clears every buff, timer and list at once.
            ResetCurrentBuffEffect();
        }

        private float LastDamageTime = 0f;
        /// <summary>
        ///  This event launch when player get damaged, buff system will check the damage calculation call by fistvr game, and manage the buff effect that need for checking when player get shooted .
        /// </summary>
        /// <param name="percentOfLife"></param>
        public void DamageEvent(float percentOfLife)    //(Float value ==> defined in FistVRSceneSetting.cs thisFrameDamagePercentOfLife)
        {
            // Damage resist refunds part of the hit first. Bleeding, pain and max-health reduction
            // then work from the reduced share.
            float percentOfLifeAfterBuffSystem = CalcHealthWhenGetDamage(ThisFrameDamageResistLevel, percentOfLife);
            CalcDebuffWhenGetDamage(0, percentOfLifeAfterBuffSystem);
            // This must be set after CalcDebuffWhenGetDamage, which compares the current time
            // against the previous hit to detect rapid hits.
            LastDamageTime = Time.timeSinceLevelLoad;
        }

        //----------------------------------------------
        //Assist Function

        public void LevelBuffListUpdate(List<LevelBuff> TargetList)
        {
            // The entry is copied out, changed and written back, so the list always holds the
            // updated time and flag.
            for (int i = 0; i < TargetList.Count; i++)
            {
                LevelBuff NewTargetLBF = TargetList[i];

                if (NewTargetLBF.Enable == true)
                {
                    NewTargetLBF.Time -= UpdateRate;
                    if (NewTargetLBF.Time <= 0f)
                    {
                        NewTargetLBF.Time = 0f;
                        NewTargetLBF.Enable = false;
                    }
                }

                TargetList[i] = NewTargetLBF;
            }
            //Clear Dismissed Item..place here to fix Collection ReEnumerated
            foreach (LevelBuff TargetLBF in TargetList)
            {
                if (TargetLBF.Enable == false)
                {
                    TargetList.Remove(TargetLBF);
                    break;
                }
            }
        }
        /// <summary>
        /// Levels add up and the sum is clamped; the time is the longest single entry, not the sum.
        /// Example: levels 2 and 3 with a max of 4 give 4, and times 10 and 30 give 30. An empty
        /// list gives level 0 clamped into range and time 0.
        /// </summary>
        private void GetTotalLevelFromList(List<LevelBuff> TargetBuffList, int Min, int Max, out int TotalLevel, out float MaximumTime)
        {
            int Level = 0;
            float MaximumTimeLocal = 0f;
            foreach (LevelBuff TargetLBF in TargetBuffList)
            {
                Level += TargetLBF.Level;
                MaximumTimeLocal = Mathf.Max(MaximumTimeLocal, TargetLBF.Time);
            }
            Level = Mathf.Clamp(Level, Min, Max);

            TotalLevel = Level;
            MaximumTime = MaximumTimeLocal;
        }

        //--------------------------------------------------
        //Buff Effect Calculating Funtion

        private void CalcStrengthUpBuff()
        {
            // Level n gives muscle power 1 + 0.65n, e.g. 2 → 2.3. Level −n gives 0.8^n, e.g. −2 →
            // 0.64.
            if (ThisFrameStrengthUpLevel > 0)
            {
                float MaxDamagePowerFinal = 1f + ThisFrameStrengthUpLevel * 0.65f;
                // The game's values are written only when its own timer is about to run out or its
                // power is below the target, so a stronger power-up from the game is left alone.
                // Setting the timer to 1 s keeps the game's buff alive between 15 Hz ticks.
                if ((GM.CurrentPlayerBody.m_buffTime_MuscleMeat <= 0.1f || GM.CurrentPlayerBody.m_muscleMeatPower < MaxDamagePowerFinal))
                {
                    GM.CurrentPlayerBody.m_muscleMeatPower = MaxDamagePowerFinal;
                    GM.CurrentPlayerBody.m_isMuscleMeat = true;
                    GM.CurrentPlayerBody.m_isWeakMeat = false;
                    GM.CurrentPlayerBody.m_buffTime_MuscleMeat = 1;
                }
            }
            else if (ThisFrameStrengthUpLevel < 0)
            {
                float MinDamagePowerFinal = 1f * Mathf.Pow(0.8f, Mathf.Abs(ThisFrameStrengthUpLevel));
                // The debuff follows the same rule: it is rewritten only when the timer runs low
                // or the game's power is above the target.
                if ((GM.CurrentPlayerBody.m_debuffTime_WeakMeat <= 0.1f || GM.CurrentPlayerBody.m_muscleMeatPower > MinDamagePowerFinal))
                {
                    GM.CurrentPlayerBody.m_muscleMeatPower = MinDamagePowerFinal;
                    GM.CurrentPlayerBody.m_isMuscleMeat = false;
                    GM.CurrentPlayerBody.m_isWeakMeat = true;
                    GM.CurrentPlayerBody.m_debuffTime_WeakMeat = 1;
                }
            }
        }
        private void CalcDamageScalerBuff()
        {
            if (ThisFrameDamageScalerLevel > 0)
            {
                // Example: DamageScalerPerLevelUp 0.25 at level 2 gives a multiplier of 1.5.
                float MaxDamagePowerFinal = 1f + ThisFrameDamageScalerLevel * ConfigObj.Config.DamageScalerPerLevelUp;
                if ((GM.CurrentPlayerBody.m_buffTime_DamPowerUp <= 0.1f || GM.CurrentPlayerBody.m_damageMult < MaxDamagePowerFinal))
                {
                    GM.CurrentPlayerBody.m_damageMult = MaxDamagePowerFinal;
                    GM.CurrentPlayerBody.m_isDamPowerUp = true;
                    GM.CurrentPlayerBody.m_isDamPowerDown = false;
                    GM.CurrentPlayerBody.m_buffTime_DamPowerUp = 1;
                }
            }
            else if (ThisFrameDamageScalerLevel < 0)
            {
                // Example: DamageScalerPerLevelDownPercent 0.9 at level −2 gives 0.81. The rewrite
                // rule matches CalcStrengthUpBuff.
                float MinDamagePowerFinal = 1f * Mathf.Pow(ConfigObj.Config.DamageScalerPerLevelDownPercent, Mathf.Abs(ThisFrameDamageScalerLevel));
                if ((GM.CurrentPlayerBody.m_debuffTime_DamPowerDown <= 0.1f || GM.CurrentPlayerBody.m_damageMult > MinDamagePowerFinal))
                {
                    GM.CurrentPlayerBody.m_damageMult = MinDamagePowerFinal;
                    GM.CurrentPlayerBody.m_isDamPowerUp = false;
                    GM.CurrentPlayerBody.m_isDamPowerDown = true;
                    GM.CurrentPlayerBody.m_debuffTime_DamPowerDown = 1;
                }
            }
        }
        private float CalcHealthWhenGetDamage(int ThisDamageEventTotalDamageResist, float damagepercentOfLife)
        {
            float ResultHealth = GM.CurrentPlayerBody.Health;
            // Refund = max health × share of life lost × resist level × per-level percent.
            // Example: 5000 max, a 10% hit, level 2 and 0.1 per level refund 100. A negative level
            // gives a negative refund and takes extra health.
            float ResistedHealth = GM.CurrentPlayerBody.m_startingHealth * damagepercentOfLife * ThisDamageEventTotalDamageResist * ConfigObj.Config.DamageResistPerLevelEffectPercent;
            ResultHealth += ResistedHealth;
            if (ResultHealth >= GM.CurrentPlayerBody.m_startingHealth)
            {
                ResultHealth = GM.CurrentPlayerBody.m_startingHealth;
            }
            GM.CurrentPlayerBody.Health = ResultHealth;
            // Returns the share of life actually lost: 0.1 − 100/5000 = 0.08 in the example above.
            // Health is held at max health even if the refund would go past it.
            return (damagepercentOfLife - ResistedHealth / GM.CurrentPlayerBody.m_startingHealth);
        }
        private void CalcDebuffWhenGetDamage(int ThisDamageEventArmorLevel, float percentOfLifeAfterBuffSystem)
        {
            // Gey Hit When Lifetime Shorter than LastDamageTime - Shoot By Single shot (multshot)
            if (Time.timeSinceLevelLoad - LastDamageTime >= 0 && Time.timeSinceLevelLoad - LastDamageTime <= ConfigObj.Config.MultShotBleedingMaxInterval)
            {
                if (ThisDamageEventArmorLevel <= 4)
                {
                    System.Random random = new System.Random();
                    // Next(0, 100) returns 0 to 99 and the test is <=, so a chance of 30 passes
                    // for 31 values out of 100.
                    int random_result = random.Next(0, 100);
                    if (random_result <= ConfigObj.Config.MultShotBleedingChance)
                    {
                        BuffEffect TargetBE = new BuffEffect();
                        TargetBE.Bleeding.Enable = true;
                        TargetBE.Bleeding.Level = ConfigObj.Config.MultShotBleedingLevel;
                        TargetBE.Bleeding.Time = ConfigObj.Config.MultShotBleedingTime;
                        AssignNewBuffEffect(TargetBE);
                    }
                }
            }
            // Gey Hit When Lifetime Large  - Shoot By Singleshot
            if (ThisDamageEventArmorLevel <= 2)
            {
                bool NeedCallPainAudio = false;
                System.Random random = new System.Random();
                int random_result = random.Next(0, 100);
                if (random_result <= ConfigObj.Config.PerShotBleedingChance)
                {
                    BuffEffect TargetBE = new BuffEffect();
                    TargetBE.Bleeding.Enable = true;
                    TargetBE.Bleeding.Level = ConfigObj.Config.PerShotBleedingLevel;
                    TargetBE.Bleeding.Time = ConfigObj.Config.PerShotBleedingTime;
                    AssignNewBuffEffect(TargetBE);
                    NeedCallPainAudio = true;
                }
                random_result = random.Next(0, 100);
                if (random_result <= ConfigObj.Config.LowArmorPerShotPainChance)
                {
                    BuffEffect TargetBE = new BuffEffect();
                    TargetBE.Pain.Enable = true;
                    TargetBE.Pain.Level = ConfigObj.Config.LowArmorPerShotPainLevel;
                    TargetBE.Pain.Time = ConfigObj.Config.LowArmorPerShotPainTime;
                    AssignNewBuffEffect(TargetBE);

                    // Speed-down is rolled only after pain lands and while painkillers are
                    // inactive. It goes through the SpeedUp list, so a negative configured level
                    // slows the player.
                    if (CurrentBuffEffect.isPainkillers == false)
                    {
                        random_result = random.Next(0, 100);
                        if (random_result <= ConfigObj.Config.LowArmorPerShotSpeedDownChance)
                        {
                            BuffEffect TargetBE_SpeedUp = new BuffEffect();
                            TargetBE_SpeedUp.SpeedUp.Enable = true;
                            TargetBE_SpeedUp.SpeedUp.Level = ConfigObj.Config.LowArmorPerShotSpeedDownLevel;
                            TargetBE_SpeedUp.SpeedUp.Time = ConfigObj.Config.LowArmorPerShotSpeedDownTime;
                            AssignNewBuffEffect(TargetBE_SpeedUp);
                        }
                    }
                    NeedCallPainAudio = true;
                }
                if (NeedCallPainAudio)
                {
                    VoiceSystem.PlayHitPainAudio();
                }
            }
            else if (ThisDamageEventArmorLevel <= 4)
            {
                bool NeedCallPainAudio = false;
                System.Random random = new System.Random();
                int random_result = random.Next(0, 100);
                if (random_result <= ConfigObj.Config.HighArmorPerShotPainChance)
                {
                    BuffEffect TargetBE = new BuffEffect();
                    TargetBE.Pain.Enable = true;
                    TargetBE.Pain.Level = ConfigObj.Config.HighArmorPerShotPainLevel;
                    TargetBE.Pain.Time = ConfigObj.Config.HighArmorPerShotPainTime;
                    AssignNewBuffEffect(TargetBE);

                    if (CurrentBuffEffect.isPainkillers == false)
                    {
                        random_result = random.Next(0, 100);
                        if (random_result <= ConfigObj.Config.HighArmorPerShotSpeedDownChance)
                        {
                            BuffEffect TargetBE_SpeedUp = new BuffEffect();
                            TargetBE_SpeedUp.SpeedUp.Enable = true;
                            TargetBE_SpeedUp.SpeedUp.Level = ConfigObj.Config.HighArmorPerShotSpeedDownLevel;
                            TargetBE_SpeedUp.SpeedUp.Time = ConfigObj.Config.HighArmorPerShotSpeedDownTime;
                            AssignNewBuffEffect(TargetBE_SpeedUp);
                            NeedCallPainAudio = true;
                        }
                    }
                    NeedCallPainAudio = true;
                }
                if (NeedCallPainAudio)
                {
                    VoiceSystem.PlayHitPainAudio();
                }
            }

            // Gey Hit When Lifetime Large  - Shoot By Singleshot
            BuffEffect TargetBE_NEW = new BuffEffect();
            // Every hit lowers max health by a share of the life lost, e.g. 0.08 × 0.5 = 0.04 of
            // the base. The running total is clamped in AssignNewBuffEffect.
            TargetBE_NEW.MaxHealthReducePercent = percentOfLifeAfterBuffSystem * ConfigObj.Config.PerShotMaxHealthReducePercentOfDamage;
            AssignNewBuffEffect(TargetBE_NEW);
        }
        private void CalcMaxHealthChanging()
        {
            float HPBuffEffectPercent = 1f;
            // Example: base 5000, AddMaxHealth level 2 at 0.1 per level and a 0.05 reduction give
            // 1.15, so max health becomes 5750.
            HPBuffEffectPercent += ThisFrameAddMaxHealthLevel * ConfigObj.Config.AddMaxHealthPerLevelEffect;
            HPBuffEffectPercent -= CurrentBuffEffect.MaxHealthReducePercent;
            GM.CurrentPlayerBody.m_startingHealth = StoredPlayerMaxHealth * HPBuffEffectPercent;
            // This is stored so UpdateMaxHealthChangeDetect can tell this write apart from outside
            // changes.
            CurrentPlayerMaxHealth = StoredPlayerMaxHealth * HPBuffEffectPercent;
        }
        Vector3 ThisFrameInitial2AxisVelocity = Vector3.zero;
        Vector3 ThisFrameInitialSwingArmVelocity = Vector3.zero;
        private void CalcVelocity()
        {
            // Runs every frame on the velocities the movement manager holds now, and writes the
            // scaled values back.
            ThisFrameInitial2AxisVelocity = GM.CurrentMovementManager.m_twoAxisVelocity;
            ThisFrameInitialSwingArmVelocity = GM.CurrentMovementManager.m_armSwingerVelocity;
            Vector3 Speed = new Vector3(0, 0, 0);
            if (CurrentBuffEffect.isFracture == true)
            {
                Speed.x -= ConfigObj.Config.FractureEffect;
                Speed.y -= ConfigObj.Config.FractureEffect;
                Speed.z -= ConfigObj.Config.FractureEffect;
            }
            // Example: SpeedUp level 2 at 0.1 per level adds 0.2 to the horizontal factors, giving
            // ×1.2. Fracture subtracts FractureEffect on all three axes.
            float SpeedUpLevel = ThisFrameSpeedUpLevel * ConfigObj.Config.SpeedUpPerLevelEffect;
            Speed.x += SpeedUpLevel;
            Speed.z += SpeedUpLevel;

            // Strength affects jumping: 0.2 per level, clamped to ±1.
            float StrengthUpLevel = ThisFrameStrengthUpLevel * 0.2f;
            Speed.y += Mathf.Clamp(StrengthUpLevel, -1f, 1f);


            //--------------------------------+

            Vector3 TargetSpeed = Speed;
            // While airborne, horizontal changes are dropped and the vertical change is cut to
            // 1.5%, so buffs act mostly on grounded movement and takeoff.
            if (GM.CurrentMovementManager.m_twoAxisGrounded == false)
            { 
                TargetSpeed.x *= 0f;
                TargetSpeed.y *= 0.015f;
                TargetSpeed.z *= 0f;
            }
            Vector3 TargetSpeed2 = TargetSpeed + new Vector3(1, 1, 1);
            // The floors keep scaling from stopping or reversing movement: at least 0.2
            // horizontally and 0.05 upward.
            TargetSpeed2.x = Mathf.Max(TargetSpeed2.x, 0.2f);
            TargetSpeed2.y = Mathf.Max(TargetSpeed2.y, 0.05f);
            TargetSpeed2.z = Mathf.Max(TargetSpeed2.z, 0.2f);
            ThisFrameInitial2AxisVelocity.x *= TargetSpeed2.x;
            // Only upward speed is scaled; falling is left to the game.
            if (ThisFrameInitial2AxisVelocity.y > 0)
            { 
                ThisFrameInitial2AxisVelocity.y *= TargetSpeed2.y;
            }
            ThisFrameInitial2AxisVelocity.z *= TargetSpeed2.z;

            //--------------------------------

            //--------------------------------

            Vector3 TargetSpeedA = Speed;
            // This mirrors the two-axis path, using the arm swinger's grounded flag.
            if (GM.CurrentMovementManager.m_armSwingerGrounded == false)
            {
                TargetSpeedA.x *= 0f;
                TargetSpeedA.y *= 0.015f;
                TargetSpeedA.z *= 0f;
            }
            Vector3 TargetSpeedA2 = TargetSpeedA + new Vector3(1, 1, 1);
            TargetSpeedA2.x = Mathf.Max(TargetSpeedA2.x, 0.2f);
            TargetSpeedA2.y = Mathf.Max(TargetSpeedA2.y, 0.05f);
            TargetSpeedA2.z = Mathf.Max(TargetSpeedA2.z, 0.2f);
            ThisFrameInitialSwingArmVelocity.x *= TargetSpeedA2.x;
            if (ThisFrameInitialSwingArmVelocity.y > 0)
            {
                ThisFrameInitialSwingArmVelocity.y *= TargetSpeedA2.y;
            }
            ThisFrameInitialSwingArmVelocity.z *= TargetSpeedA2.z;

            //--------------------------------

            GM.CurrentMovementManager.m_twoAxisVelocity = ThisFrameInitial2AxisVelocity;
            GM.CurrentMovementManager.m_armSwingerVelocity = ThisFrameInitialSwingArmVelocity;
        }
        private void CalcBleeding()
        {
            if (ThisFrameBleedingLevel > 0)
            {
                float MyHealth = GM.CurrentPlayerBody.Health;
                // Loss per tick = max health × tick × level × 0.01 × BleedingPerLevelEffect, so
                // the setting is percent of max health per second per level. Example: 5000 max,
                // level 2 and effect 1 lose 100 per second.
                MyHealth -= GM.CurrentPlayerBody.m_startingHealth * UpdateRate * ThisFrameBleedingLevel * 0.01f * ConfigObj.Config.BleedingPerLevelEffect;
                // At or below 1 health, bleeding either kills or holds health at 1, depending on
                // BleedingCauseDead.
                if (MyHealth <= 1)
                {
                    if (ConfigObj.Config.BleedingCauseDead == true)
                    {
                        GM.CurrentPlayerBody.KillPlayer(false);
                    }
                    else
                    {
                        MyHealth = 1f;
                    }
                }
                // Distortion grows by 0.2 per bleeding level.
                SetBleedingEffectPost(ThisFrameBleedingLevel * 0.2f);
                GM.CurrentPlayerBody.Health = MyHealth;
            }
            else
            {
                SetBleedingEffectPost(0f);
            }
        }
        private void CalcContinuedHeal()
        {
            // This uses the same scale as bleeding: percent of max health per second per level.
            // Healing stops at max health, while negative levels drain with no floor.
            float HealPowerChange = ThisFrameContinuedHealLevel * 0.01f * ConfigObj.Config.ContinuedHealPerLevelEffect;
            if (HealPowerChange != 0f)
            {
                float ThisFrameResult_Health = GM.CurrentPlayerBody.Health;
                ThisFrameResult_Health += GM.CurrentPlayerBody.m_startingHealth * UpdateRate * HealPowerChange;
                if (ThisFrameResult_Health >= GM.CurrentPlayerBody.m_startingHealth)
                {
                    ThisFrameResult_Health = GM.CurrentPlayerBody.m_startingHealth;
                }
                GM.CurrentPlayerBody.Health = ThisFrameResult_Health;
            }
        }

        bool NeedRefreshLowHealthEffect = false;
        private void CalcLowHealthEffect()
        {
            float HealthPercent = GM.CurrentPlayerBody.Health / GM.CurrentPlayerBody.m_startingHealth;
            // This is skipped when disabled in the config or while low-health killers are active.
            if (HealthPercent <= ConfigObj.Config.LowHealthEffectThreshold && ConfigObj.Config.DisableLowHealthEffect == false && CurrentBuffEffect.isLowHealthKillers == false)
            {
                NeedRefreshLowHealthEffect = true;
                // Strength is 1 at 10% health or less and 0 at 40%; e.g. 25% gives 0.5.
                SetLowHealthEffectPost(1f - Mathf.Clamp((HealthPercent - 0.1f), 0, 1) / 0.3f);
            }
            else
            {
                // Zero is written once when leaving the low-health range, and after that the entry
                // is left alone.
                if (NeedRefreshLowHealthEffect)
                {
                    SetLowHealthEffectPost(0f);
                    NeedRefreshLowHealthEffect = false;
                }
            }
        }
        private void CalcPainEffect()
        {
            if (CurrentBuffEffect.isPainkillers == false)
            {
                // Pain levels 0 to 5 map to a strength of 0 to 1.
                float PainEffectLevel = ThisFramePainLevel * 0.2f; //1 ~ 5 Level
                SetPainEffectPost(PainEffectLevel);
            }
            else
            {
                SetPainEffectPost(0f);
            }
        }
        private void CalcTremorEffect()
        {
        }
        Vector3 TremorCurrentDirect = Vector3.zero;
        Vector3 TremorCurrentPath = Vector3.zero;
        Vector3 TremorLeftHandPosOver = Vector3.zero;
        Vector3 TremorRightHandPosOver = Vector3.zero;

        bool NeedRefreshTremorOffset = false;
        float TremorSingleShakeStrength = 0f;
        float TremorSingleShakeTime = 0f;
        float TremorSingleShakeTimeLength = 0f;
        private void CalcTremorHand()
        {
            if(CurrentBuffEffect.isTremor == true )
            {
                //New Shake Requsition
                if(TremorSingleShakeTime >= TremorSingleShakeTimeLength)
                {
                    // A new shake starts every 0.4–0.6 s, with a random direction in [-1, 1] per
                    // axis and a speed of 0.01–0.03 per second.
                    TremorSingleShakeTimeLength = UnityEngine.Random.Range(0.4f, 0.6f);
                    TremorSingleShakeTime = 0f;
                    TremorCurrentDirect = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
                    TremorSingleShakeStrength = UnityEngine.Random.Range(0.01f, 0.030f);
                }
                TremorCurrentPath += TremorCurrentDirect * TremorSingleShakeStrength * Time.deltaTime;
                // The offset length is capped at 0.05, so the hands drift but never wander far.
                TremorCurrentPath = TremorCurrentPath.normalized * Mathf.Clamp(TremorCurrentPath.magnitude, 0, 0.05f);
                TremorSingleShakeTime += Time.deltaTime;

                // Both hands get the same offset, replacing their PoseOverride local position
                // while tremor lasts.
                GM.CurrentMovementManager.Hands[0].PoseOverride.localPosition = TremorCurrentPath;
                GM.CurrentMovementManager.Hands[1].PoseOverride.localPosition = TremorCurrentPath;

                NeedRefreshTremorOffset = true;
            }
            else
            {
                TremorCurrentDirect = Vector3.zero;
                TremorCurrentPath = Vector3.zero;
                TremorSingleShakeStrength = 0f;
                TremorSingleShakeTime = 0f;
                TremorSingleShakeTimeLength = 0f;
                // The saved offsets are restored only once, on the first frame after tremor ends.
                if (NeedRefreshTremorOffset == true)
                {
                    GM.CurrentMovementManager.Hands[0].PoseOverride.localPosition = TremorLeftHandPosOver;
                    GM.CurrentMovementManager.Hands[1].PoseOverride.localPosition = TremorRightHandPosOver;
                    NeedRefreshTremorOffset = false;
                }
            }

        }
        private void CalcTunnelvisionEffect()
        {
            if (CurrentBuffEffect.isTunnelvision == true)
            {
                SetTunnelvisionEffectPost(true);
            }
            else
            {
                SetTunnelvisionEffectPost(false);
            }
        }
        private void CalcPainkillerEffect()
        {
            if (CurrentBuffEffect.isPainkillers == true)
            {
                SetPainkillersEffectPost(true);
            }
            else
            {
                SetPainkillersEffectPost(false);
            }
        }



        /// <summary>
        /// When get new buff effect, then statement is stored - and then exist buff statements are calc or recalc.
        /// </summary>
        /// <param name="TargetBE"></param>
        public void AssignNewBuffEffect( BuffEffect TargetBE)
        {
            
            // AddHealthPercent is a fraction of max health, and the result is capped at max
            // health.
            if (TargetBE.isAddHealthPercent )
            {
                GM.CurrentPlayerBody.Health += GM.CurrentPlayerBody.m_startingHealth * (TargetBE.AddHealthPercent);
                if(GM.CurrentPlayerBody.Health > GM.CurrentPlayerBody.m_startingHealth)
                {
                    GM.CurrentPlayerBody.Health = GM.CurrentPlayerBody.m_startingHealth;
                }
            }
            // Clearing happens before bleeding is added below, so one item can stop current
            // bleeding and still carry its own.
            if (TargetBE.isRemoveBleeding == true)
            {
                CurrentBuffEffect.BleedingList.Clear();
            }
            if (TargetBE.isBleedingKillers == true)
            {
                CurrentBuffEffect.isBleedingKillers = true;
                // Flag buffs stack by adding time, while level buffs below are appended as
                // separate entries.
                CurrentBuffEffect.BleedingKillersTime += TargetBE.BleedingKillersTime;
            }
            if (TargetBE.isLowHealthKillers == true)
            {
                CurrentBuffEffect.isLowHealthKillers = true;
                CurrentBuffEffect.LowHealthKillersTime += TargetBE.LowHealthKillersTime;
            }
            if (TargetBE.isTremor == true && ConfigObj.Config.DisableAllDebuff == false && ConfigObj.Config.DisableTremor == false)
            {
                if(CurrentBuffEffect.isTremor == true)
                {
                    // Do Nothing
                }
                else
                {
                    // Offsets are captured only when tremor starts, so a second tremor during
                    // shaking does not save the shaken offset as the one to restore.
                    TremorLeftHandPosOver = GM.CurrentMovementManager.Hands[0].PoseOverride.localPosition;
                    TremorRightHandPosOver = GM.CurrentMovementManager.Hands[1].PoseOverride.localPosition;
                }
                CurrentBuffEffect.isTremor = true;
                CurrentBuffEffect.TremorTime += TargetBE.TremorTime;
            }
            if (TargetBE.isFracture == true && ConfigObj.Config.DisableAllDebuff == false && ConfigObj.Config.DisableFracture == false)
            {
                CurrentBuffEffect.isFracture = true;
                CurrentBuffEffect.FractureTime += TargetBE.FractureTime;
                // The sound plays only when the fracture adds time.
                if(TargetBE.FractureTime > 0)
                {
                    VoiceSystem.PlayFractureAudio();
                }
            }
            if (TargetBE.isTunnelvision == true && ConfigObj.Config.DisableAllDebuff == false && ConfigObj.Config.DisableTunnelvision == false)
            {
                CurrentBuffEffect.isTunnelvision = true;
                CurrentBuffEffect.TunnelvisionTime += TargetBE.TunnelvisionTime;
            }
            if (TargetBE.isPainkillers == true)
            {
                CurrentBuffEffect.isPainkillers = true;
                CurrentBuffEffect.PainkillersTime += TargetBE.PainkillersTime;
            }
            if (TargetBE.isRemovePain == true)
            {
                CurrentBuffEffect.PainList.Clear();
            }
            if (TargetBE.Pain.Enable == true && ConfigObj.Config.DisableAllDebuff == false && ConfigObj.Config.DisablePain == false)
            {
                CurrentBuffEffect.PainList.Add(TargetBE.Pain);
            }
            // Bleeding is not added while bleeding killers are active.
            if (TargetBE.Bleeding.Enable == true && ConfigObj.Config.DisableAllDebuff == false && ConfigObj.Config.DisableBleeding == false && CurrentBuffEffect.isBleedingKillers == false)
            {
                CurrentBuffEffect.BleedingList.Add(TargetBE.Bleeding);
            }
            if (TargetBE.SpeedUp.Enable == true)
            {
                CurrentBuffEffect.SpeedUpList.Add(TargetBE.SpeedUp);
            }
            if (TargetBE.StrengthUp.Enable == true)
            {
                CurrentBuffEffect.StrengthUpList.Add(TargetBE.StrengthUp);
            }
            if (TargetBE.ContinuedHeal.Enable == true)
            {
                CurrentBuffEffect.ContinuedHealList.Add(TargetBE.ContinuedHeal);
            }
            if (TargetBE.DamageResist.Enable == true)
            {
                CurrentBuffEffect.DamageResistList.Add(TargetBE.DamageResist);
            }
            if (TargetBE.DamageScaler.Enable == true)
            {
                CurrentBuffEffect.DamageScalerList.Add(TargetBE.DamageScaler);
            }
            if (TargetBE.AddMaxHealth.Enable == true)
            {
                CurrentBuffEffect.AddMaxHealthList.Add(TargetBE.AddMaxHealth);
            }
            if(Mathf.Abs(TargetBE.MaxHealthReducePercent) > 0f && ConfigObj.Config.DisableMaxHealthReduce == false)
            {
                // The total reduction is kept between 0 and MaxMaxHealthReducePercent, and
                // negative values give reduction back. Example: 0.1 plus −0.15 ends at 0.
                CurrentBuffEffect.MaxHealthReducePercent = Mathf.Max((CurrentBuffEffect.MaxHealthReducePercent + TargetBE.MaxHealthReducePercent), 0f);
                CurrentBuffEffect.MaxHealthReducePercent = Mathf.Min(CurrentBuffEffect.MaxHealthReducePercent, ConfigObj.Config.MaxMaxHealthReducePercent);
            }
        }

        //----------------------------------------------
        //Post Set Value Function
        private void SetPainEffectPost(float PainLevel)
        {
            PainCL_rbcount.Value = (PainLevel > 0 ? 6 : 0);   //Constant      6
            PainCL_rbdesat.Value = -0.75f * PainLevel;       //Max Value     -0.75
            PainCL_rbdist.Value = 1.44444f * PainLevel;      //Max Level     1.44444
            PainCL_brightness.Value = -0.55f * PainLevel;    //Max Value     -0.55
        }
        private void SetLowHealthEffectPost(float LowHealthLevel)
        {
            LowHealthCL_lowhealthenable.Value = LowHealthLevel;
            LowHealthCL_saturation.Value = -0.55f * LowHealthLevel;
        }
        private void SetTunnelvisionEffectPost(bool Enable)
        {
            TunnelvisionCL_tunnelvisionenable.Value = (Enable == true ? 1f : 0f);
        }
        private void SetBleedingEffectPost(float BleedingLevel)
        {
            BleedingCL_distortstrength.Value = BleedingLevel;
        }
        private void SetTremorEffectPost(bool Enable)
        {
            TremorCL_tremorenable.Value = (Enable == true ? 1f : 0f);
        }
        private void SetPainkillersEffectPost(bool Enable)
        {
            PainkillersCL_brightness.Value = (Enable == true ? 0.25f : 0f);  //True 0.25  else 0  (Brightness Controller)
            PainkillersCL_lsscale.Value = (Enable == true ? 1.15f : 0f);     //True 1.15  else 0  (LS Scale Controller)
            PainkillersCL_lscount.Value = (Enable == true ? 1.5f : 0f);      //True 1.5   else 0  (LS Count Controller)
        }

        //Object for Delayed Buff 
        private class BuffEffectWithDelayTime
        {
            /// <summary>
            /// Seconds left before BE is applied, reduced by UpdateRate each tick.
            /// </summary>
            public float LastTime;
            public BuffEffect BE;
        }
    }
}
