/*
 * Backs a Unity settings panel for the buff system. Each public handler flips or adjusts one field
 * on the config held by the EF_BuffSystem_GlobalObject singleton, redraws every label from that
 * config, then asks the global object to persist it. GO is only assigned in Start, so the handlers
 * rely on Start having run first. Labels show ON when the matching Disable flag is false, so the
 * display reads as the opposite of the stored flag.
 */
namespace EF.BuffSystem
{
    public class Configer : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Labels set in the inspector. RefreshUIStat writes to every one, so an unassigned label
        /// makes each handler throw before it reaches StoreConfig.
        /// </summary>
        public UnityEngine.UI.Text AllDebuff;
        public UnityEngine.UI.Text AllGoodBuff;
        public UnityEngine.UI.Text Bleeding;
        public UnityEngine.UI.Text Pain;
        public UnityEngine.UI.Text Fracture;
        public UnityEngine.UI.Text Tunnelvision;
        public UnityEngine.UI.Text LowHealthEffect;
        /// <summary>
        /// This label and FractureHeight show raw numbers rather than ON/OFF.
        /// </summary>
        public UnityEngine.UI.Text BleedingChance;
        public UnityEngine.UI.Text FractureHeight;
        public UnityEngine.UI.Text Tremor;
        /// <summary>
        /// Shows the state of DisableMaxHealthReduce, not a field of its own name.
        /// </summary>
        public UnityEngine.UI.Text Injure;
        public UnityEngine.UI.Text DisableBreathAudio;
        public UnityEngine.UI.Text DisableTookdamageAudio;
        public UnityEngine.UI.Text DisableTnHItemStore;
        EF_BuffSystem_GlobalObject GO;

        void Start()
        {
            // Fetched before the first refresh because RefreshUIStat reads GO.Config.
            GO = EF_BuffSystem_GlobalObject.GetInstance();
            RefreshUIStat();
        }

        #region buttons

        public void ToggleDisableAllDebuff()
        {
            // Same as negating the flag. The labels are redrawn before the config is stored.
            GO.Config.DisableAllDebuff = (GO.Config.DisableAllDebuff) ? false : true;
            RefreshUIStat();
            StoreConfig();
        }
        public void ToggleDisableAllGoodBuff()
        {
            GO.Config.DisableAllGoodBuff = (GO.Config.DisableAllGoodBuff) ? false : true;
            RefreshUIStat();
            StoreConfig();
        }
        public void ToggleDisableBleeding()
        {
            GO.Config.DisableBleeding = (GO.Config.DisableBleeding) ? false : true;
            RefreshUIStat();
            StoreConfig();
        }
        /// <summary>
        /// Its result is shown on the Injure label.
        /// </summary>
        public void ToggleDisableMaxHealthReduce()
        {
            GO.Config.DisableMaxHealthReduce = (GO.Config.DisableMaxHealthReduce) ? false : true;
            RefreshUIStat();
            StoreConfig();
        }
        public void ToggleDisablePain()
        {
            GO.Config.DisablePain = (GO.Config.DisablePain) ? false : true;
            RefreshUIStat();
            StoreConfig();
        }
        public void ToggleDisableFracture()
        {
            GO.Config.DisableFracture = (GO.Config.DisableFracture) ? false : true;
            RefreshUIStat();
            StoreConfig();
        }
        public void ToggleDisableTunnelvision()
        {
            GO.Config.DisableTunnelvision = (GO.Config.DisableTunnelvision) ? false : true;
            RefreshUIStat();
            StoreConfig();
        }
        public void ToggleDisableLowHealthEffect()
        {
            GO.Config.DisableLowHealthEffect = (GO.Config.DisableLowHealthEffect) ? false : true;
            RefreshUIStat();
            StoreConfig();
        }

        public void ToggleDisableTremor()
        {
            GO.Config.DisableTremor = (GO.Config.DisableTremor) ? false : true;
            RefreshUIStat();
            StoreConfig();
        }

        public void ToggleBreathAudio()
        {
            GO.Config.DisableBreathAudio = (GO.Config.DisableBreathAudio) ? false : true;
            RefreshUIStat();
            StoreConfig();
        }
        public void ToggleTookDamageAudio()
        {
            GO.Config.DisableTookDamageAudio = (GO.Config.DisableTookDamageAudio) ? false : true;
            RefreshUIStat();
            StoreConfig();
        }

        public void ToggleTnHItemStore()
        {
            GO.Config.DisableTnHItemStore = (GO.Config.DisableTnHItemStore) ? false : true;
            RefreshUIStat();
            StoreConfig();
        }

        /// <summary>
        /// The signed step is added as given, so a button passing -5 turns a chance of 10 into 5.
        /// This method applies no range, so repeated presses keep moving the value.
        /// </summary>
        public void ChangeBleedingChance(int Value)
        {
            GO.Config.PerShotBleedingChance += Value;
            RefreshUIStat();
            StoreConfig();
        }

        /// <summary>
        /// The int step is added to the stored height, whose display below is cast to int.
        /// </summary>
        public void ChangeFractureHeight(int Value)
        {
            GO.Config.FractureHeight += Value;
            RefreshUIStat();
            StoreConfig();
        }
        #endregion

        void RefreshUIStat()
        {
            // ON means the effect is enabled, that is, its Disable flag is false.
            AllDebuff.text = "AllDebuff:" + ((!GO.Config.DisableAllDebuff) ? "ON" : "OFF");
            AllGoodBuff.text = "AllGoodBuff:" + ((!GO.Config.DisableAllGoodBuff) ? "ON" : "OFF");
            Bleeding.text = "Bleeding:" + ((!GO.Config.DisableBleeding) ? "ON" : "OFF");
            Pain.text = "Pain:" + ((!GO.Config.DisablePain) ? "ON" : "OFF");
            Fracture.text = "Fracture:" + ((!GO.Config.DisableFracture) ? "ON" : "OFF");
            Tunnelvision.text = "Tunnelvision:" + ((!GO.Config.DisableTunnelvision) ? "ON" : "OFF");
            LowHealthEffect.text = "LowHealthFX:" + ((!GO.Config.DisableLowHealthEffect) ? "ON" : "OFF");
            Tremor.text = "Tremor:" + ((!GO.Config.DisableTremor) ? "ON" : "OFF");
            Injure.text = "Injure:" + ((!GO.Config.DisableMaxHealthReduce) ? "ON" : "OFF");
            DisableBreathAudio.text = "BreathAudio:" + ((!GO.Config.DisableBreathAudio) ? "ON" : "OFF");
            DisableTookdamageAudio.text = "TookDamageAudio:" + ((!GO.Config.DisableTookDamageAudio) ? "ON" : "OFF");
            DisableTnHItemStore.text = "TnHItemStore:" + ((!GO.Config.DisableTnHItemStore) ? "ON" : "OFF");
            BleedingChance.text = GO.Config.PerShotBleedingChance.ToString();
            // A cast to int drops any fraction, so a height of 2.7 is shown as "2".
            FractureHeight.text = ((int)GO.Config.FractureHeight).ToString();
        }

        /// <summary>
        /// Gives every handler one shared persist call that delegates to the global object.
        /// </summary>
        void StoreConfig()
        {
            GO.StoreConfig();
        }
    }
}
