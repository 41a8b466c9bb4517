/*
 * Defines the buff data kept as XML and a process-wide table of buff items keyed by powerup ID.
 * XmlSerializer maps each public field to an element of its name, so renaming a field changes the
 * file format. GetInstance builds the table on its first call only, from BuffItemList.xml in the
 * BuffSystem config folder; a missing or unreadable file leaves it empty, and later calls return
 * the same table even if the file changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using EF.BuffSystem;

namespace EF.Essential.BuffSystem
{
    /// <summary>
    /// A buff of some level for some time
    /// </summary>
    [Serializable]
    public struct LevelBuff
    {
        [XmlElement]
        public bool Enable;

        [XmlElement]
        public int Level;

        [XmlElement]
        public float Time;
    }

    /// <summary>
    /// What one item or event gives to the player
    /// </summary>
    [Serializable]
    public class BuffEffect
    {
        /// <summary>
        /// A buff whose element is missing from the file stays at the struct default: off, level 0,
        /// time 0.
        /// </summary>
        [XmlElement]
        public LevelBuff Pain;
        [XmlElement]
        public LevelBuff Bleeding;
        [XmlElement]
        public LevelBuff SpeedUp;
        [XmlElement]
        public LevelBuff StrengthUp;
        [XmlElement]
        public LevelBuff ContinuedHeal;
        [XmlElement]
        public LevelBuff DamageResist;
        [XmlElement]
        public LevelBuff DamageScaler;
        [XmlElement]
        public LevelBuff AddMaxHealth;

        [XmlElement]
        public bool isFracture;
        [XmlElement]
        public float FractureTime;
        [XmlElement]
        public bool isTremor;
        [XmlElement]
        public float TremorTime;
        [XmlElement]
        public bool isTunnelvision;
        [XmlElement]
        public float TunnelvisionTime;
        [XmlElement]
        public bool isPainkillers;
        [XmlElement]
        public float PainkillersTime;
        [XmlElement]
        public bool isBleedingKillers;
        [XmlElement]
        public float BleedingKillersTime;
        [XmlElement]
        public bool isLowHealthKillers;
        [XmlElement]
        public float LowHealthKillersTime;

        [XmlElement]
        public bool isAddHealthPercent;
        [XmlElement]
        public float AddHealthPercent;
        [XmlElement]
        public bool isRemovePain;
        [XmlElement]
        public bool isRemoveBleeding;
        [XmlElement]
        public float MaxHealthReducePercent;
    }

    /// <summary>
    /// The buffs the player has now
    /// </summary>
    [Serializable]
    public class BuffStat
    {
        /// <summary>
        /// No list here has an initializer, so each is null until assigned or read from XML.
        /// </summary>
        [XmlElement]
        public List<LevelBuff> PainList;
        [XmlElement]
        public List<LevelBuff> BleedingList;
        [XmlElement]
        public List<LevelBuff> SpeedUpList;
        [XmlElement]
        public List<LevelBuff> StrengthUpList;
        [XmlElement]
        public List<LevelBuff> ContinuedHealList;
        [XmlElement]
        public List<LevelBuff> DamageResistList;
        [XmlElement]
        public List<LevelBuff> DamageScalerList;
        [XmlElement]
        public List<LevelBuff> AddMaxHealthList;

        [XmlElement]
        public bool isFracture;
        [XmlElement]
        public float FractureTime;
        [XmlElement]
        public bool isTremor;
        [XmlElement]
        public float TremorTime;
        [XmlElement]
        public bool isTunnelvision;
        [XmlElement]
        public float TunnelvisionTime;
        [XmlElement]
        public bool isPainkillers;
        [XmlElement]
        public float PainkillersTime;
        [XmlElement]
        public bool isBleedingKillers;
        [XmlElement]
        public float BleedingKillersTime;
        [XmlElement]
        public bool isLowHealthKillers;
        [XmlElement]
        public float LowHealthKillersTime;

        [XmlElement]
        public float MaxHealthReducePercent;
    }

    /// <summary>
    /// The effect of the powerup type ID, and an effect that comes after DelayedEffectTime
    /// </summary>
    [Serializable]
    public class BuffItem
    {
        [XmlElement]
        public int ID;
        /// <summary>
        /// Both effects start empty, so an item whose file lacks Effect or DelayedEffect still has
        /// a non-null one with every buff off.
        /// </summary>
        [XmlElement]
        public BuffEffect Effect = new BuffEffect();
        [XmlElement]
        public BuffEffect DelayedEffect = new BuffEffect();
        [XmlElement]
        public float DelayedEffectTime;
    }

    /// <summary>
    /// The buff items by powerup type, read once from BuffItemList.xml beside Config.xml
    /// </summary>
    public class GlobalBuffItemList
    {
        /// <summary>
        /// Keyed by item ID; where the file repeats an ID, the later item replaces the earlier.
        /// </summary>
        public Dictionary<int, BuffItem> List = new Dictionary<int, BuffItem>();

        private GlobalBuffItemList()
        {

        }

        private static GlobalBuffItemList Instance = null;

        public static GlobalBuffItemList GetInstance()
        {
            // The instance is stored before Read runs, so the file is read once even when the read
            // finds nothing.
            if (Instance == null)
            {
                Instance = new GlobalBuffItemList();
                // The folder string from ConfigHelper is joined straight to the file name, with no
                // separator added here.
                Instance.Read(ConfigHelper.CheckEFConfigFolder("BuffSystem") + "BuffItemList.xml");
            }
            return Instance;
        }

        private void Read(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            FileStream stream = new FileStream(path, FileMode.Open);
            try
            {
                // The root must be a serialized List<BuffItem>, whose element XmlSerializer names
                // ArrayOfBuffItem.
                XmlSerializer serializer = new XmlSerializer(typeof(List<BuffItem>));
                // Items are added only after the whole list has been read, so a failure leaves the
                // table with no items at all rather than some of them.
                foreach (BuffItem item in (List<BuffItem>)serializer.Deserialize(stream))
                {
                    List[item.ID] = item;
                }
            }
            catch (InvalidOperationException)
            {
                //An unreadable list leaves it empty
            }
            catch (XmlException)
            {
                //An unreadable list leaves it empty
            }
            finally
            {
                // Runs on every path, so the file is released even when reading fails.
                stream.Close();
            }
        }
    }
}
