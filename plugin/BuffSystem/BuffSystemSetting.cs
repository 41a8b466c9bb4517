/*
 * Holds every tunable value of the buff system as public fields, which XmlSerializer writes to and
 * reads from Config.xml. The field initializers are the defaults. XmlSerializer first builds the
 * object with the implicit parameterless constructor, so any element missing from the file keeps
 * its default. Each element is named after its field, so renaming a field makes a stored value for
 * it be ignored.
 */
using System;
using System.Xml.Serialization;

namespace EF.BuffSystem
{
    /// <summary>
    /// The class must stay public with a parameterless constructor for XmlSerializer to create it.
    /// </summary>
    [Serializable]
    public class BuffSystemSetting
    {
        /// <summary>
        /// These two broad switches are kept apart from the per-effect flags below.
        /// </summary>
        [XmlElement]
        public bool DisableAllDebuff = false;

        [XmlElement]
        public bool DisableAllGoodBuff = false;

        //-------------------------------Buff enable

        [XmlElement]
        public bool DisableBleeding = false;

        [XmlElement]
        public bool DisablePain = false;

        [XmlElement]
        public bool DisableTremor = false;

        /// <summary>
        /// Fracture is the only per-effect flag that defaults to disabled.
        /// </summary>
        [XmlElement]
        public bool DisableFracture = true;

        [XmlElement]
        public bool DisableTunnelvision = false;

        [XmlElement]
        public bool DisableMaxHealthReduce = false;

        [XmlElement]
        public bool DisableLowHealthEffect = false;
        //-------------------------------Buffer --------------------------
        //Per Shot Bleeding 
        [XmlElement]
        public int PerShotBleedingChance = 10;

        /// <summary>
        /// Each bleeding, pain and slow group below follows the same Chance, Level, Time pattern:
        /// chances are whole numbers, levels are signed integers and times are floats.
        /// </summary>
        [XmlElement]
        public int PerShotBleedingLevel = 1;

        [XmlElement]
        public float PerShotBleedingTime = 30;

        //Multshot bleeding
        [XmlElement]
        public float MultShotBleedingMaxInterval = 2f;

        [XmlElement]
        public int MultShotBleedingChance = 100;

        [XmlElement]
        public int MultShotBleedingLevel = 2;

        [XmlElement]
        public float MultShotBleedingTime = 30;

        //Low Armor Pain

        [XmlElement]
        public int LowArmorPerShotPainChance = 100;

        [XmlElement]
        public int LowArmorPerShotPainLevel = 2;

        [XmlElement]
        public float LowArmorPerShotPainTime = 10;

        //Low Armor Slow

        [XmlElement]
        public int LowArmorPerShotSpeedDownChance = 50;

        /// <summary>
        /// The slow groups use negative levels, -2 for low armor and -1 for high armor, while the
        /// pain groups use positive ones.
        /// </summary>
        [XmlElement]
        public int LowArmorPerShotSpeedDownLevel = -2;

        [XmlElement]
        public float LowArmorPerShotSpeedDownTime = 10;

        //High Armor Pain

        [XmlElement]
        public int HighArmorPerShotPainChance = 100;

        [XmlElement]
        public int HighArmorPerShotPainLevel = 1;

        [XmlElement]
        public float HighArmorPerShotPainTime = 10;

        //High Armor Slow

        [XmlElement]
        public int HighArmorPerShotSpeedDownChance = 50;

        [XmlElement]
        public int HighArmorPerShotSpeedDownLevel = -1;

        [XmlElement]
        public float HighArmorPerShotSpeedDownTime = 10;

        //--------------------------Others

        [XmlElement]
        public float PerShotMaxHealthReducePercentOfDamage = 0.15f;

        [XmlElement]
        public float FractureHeight = 10f;

        [XmlElement]
        public float FractureTime = 60f;

        [XmlElement]
        public float FractureEffect = 0.5f;

        /// <summary>
        /// Fractional values such as this 0.3, PerShotMaxHealthReducePercentOfDamage at 0.15 and
        /// MaxMaxHealthReducePercent at 0.5 are stored as values from 0 to 1, even where the name
        /// says Percent.
        /// </summary>
        [XmlElement]
        public float LowHealthEffectThreshold = 0.3f;

        //-------------------------------------------Effects---------------------------------------------------
        //Heal Speed-------

        [XmlElement]
        public int ContinuedHealMinLevel = -5;

        /// <summary>
        /// Each effect below has a Min/Max level pair, and not every range is symmetric; for
        /// example, SpeedUp runs from -4 to 5 and AddMaxHealth from -4 to 10.
        /// </summary>
        [XmlElement]
        public int ContinuedHealMaxLevel = 5;

        [XmlElement]
        public float ContinuedHealPerLevelEffect = 0.3f;

        //Bleeding

        [XmlElement]
        public int BleedingMaxLevel = 5;

        [XmlElement]
        public float BleedingPerLevelEffect = 0.25f;

        [XmlElement]
        public bool BleedingCauseDead = false;


        //Damage Resistance----

        [XmlElement]
        public int DamageResistMinLevel = -8;

        [XmlElement]
        public int DamageResistMaxLevel = 8;

        [XmlElement]
        public float DamageResistPerLevelEffectPercent = 0.1f;

        //Speed Up-------------

        [XmlElement]
        public int SpeedUpMinLevel = -4;

        [XmlElement]
        public int SpeedUpMaxLevel = 5;

        [XmlElement]
        public float SpeedUpPerLevelEffect = 0.2f;

        //Strength Up----------

        [XmlElement]
        public int StrengthUpMinLevel = -5;

        /// <summary>
        /// StrengthUp has a level range but no per-level effect field.
        /// </summary>
        [XmlElement]
        public int StrengthUpMaxLevel = 5;

        //Damage Scaler---------

        [XmlElement]
        public int DamageScalerMinLevel = -5;

        [XmlElement]
        public int DamageScalerMaxLevel = 5;

        /// <summary>
        /// DamageScaler uses separate factors for raising and lowering levels, 0.65 and 0.8.
        /// </summary>
        [XmlElement]
        public float DamageScalerPerLevelUp = 0.65f;

        [XmlElement]
        public float DamageScalerPerLevelDownPercent = 0.8f;

        //Add Max Health-------

        [XmlElement]
        public int AddMaxHealthMinLevel = -4;

        [XmlElement]
        public int AddMaxHealthMaxLevel = 10;

        [XmlElement]
        public float AddMaxHealthPerLevelEffect = 0.1f;

        //Others...

        [XmlElement]
        public float MaxMaxHealthReducePercent = 0.5f;

        //--------------------------------------Audio Settings------------------------------------
        [XmlElement]
        public bool DisableBreathAudio = true;

        /// <summary>
        /// DisableBreathAudio defaults to true, while this flag and DisableTnHItemStore default to
        /// false.
        /// </summary>
        [XmlElement]
        public bool DisableTookDamageAudio = false;

        [XmlElement]
        public bool DisableTnHItemStore = false;

    }
}
