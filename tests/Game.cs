/*
 * Sets up the game for every test. A static constructor moves USERPROFILE to a temporary path for
 * this process. Launch rewrites the config folder's files and clears the cached buff item list
 * before starting a new Host. Run feeds the host commands while capturing what it prints. The item
 * XML built here gives the IDs 1 to 10 that the tests fire as powerup numbers.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EF.BuffSystem;
using EF.Essential.BuffSystem;
using EF.Example;
using Xunit;

// The game's state is one for the process, as it is in H3VR.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EF.Tests
{
    // Launches the game through the example's host, as a player starts it.
    public static class Game
    {
        /// <summary>
        /// Runs before any member here is used. It points USERPROFILE at a temporary path named
        /// with the process id, so separate test processes get separate paths.
        /// </summary>
        static Game() => Environment.SetEnvironmentVariable("USERPROFILE", Path.Combine(Path.GetTempPath(), "ef-buffsystem-tests-" + Environment.ProcessId, "profile"));

        public static string Folder => ConfigHelper.CheckEFConfigFolder("BuffSystem");
        public static BuffSystemSetting Config => EF_BuffSystem_GlobalObject.GetInstance().Config;
        /// <summary>
        /// Single throws unless exactly one Manager exists, so each use also checks that the system
        /// was spawned once.
        /// </summary>
        public static Manager SpawnedManager => UnityEngine.Object.FindObjectsOfType<Manager>().Single();

        /// <summary>
        /// Level("SpeedUp", 2, 1) gives
        /// &lt;SpeedUp&gt;&lt;Enable&gt;true&lt;/Enable&gt;&lt;Level&gt;2&lt;/Level&gt;&lt;Time&gt;1&lt;/Time&gt;&lt;/SpeedUp&gt;.
        /// </summary>
        static string Level(string name, int level, float time) => $"<{name}><Enable>true</Enable><Level>{level}</Level><Time>{time}</Time></{name}>";
        /// <summary>
        /// DelayedEffect and DelayedEffectTime are always written; they are empty and 0 when there
        /// is no delayed effect.
        /// </summary>
        static string Item(int id, string effect, string delayed = "", float delay = 0) =>
            $"<BuffItem><ID>{id}</ID><Effect>{effect}</Effect><DelayedEffect>{delayed}</DelayedEffect><DelayedEffectTime>{delay}</DelayedEffectTime></BuffItem>";

        /// <summary>
        /// Item 4 is the only one with a delayed effect, painkillers after 1 second; item 8
        /// combines three levelled buffs.
        /// </summary>
        public static readonly string Items = "<ArrayOfBuffItem>"
            + Item(1, "<isAddHealthPercent>true</isAddHealthPercent><AddHealthPercent>0.25</AddHealthPercent>")
            + Item(2, Level("SpeedUp", 2, 1))
            + Item(3, "<isTunnelvision>true</isTunnelvision><TunnelvisionTime>1</TunnelvisionTime>")
            + Item(4, "", "<isPainkillers>true</isPainkillers><PainkillersTime>1</PainkillersTime>", 1)
            + Item(5, Level("DamageResist", 5, 10))
            + Item(6, Level("Bleeding", 5, 100))
            + Item(7, Level("ContinuedHeal", 5, 10))
            + Item(8, Level("StrengthUp", 2, 1) + Level("DamageScaler", -1, 1) + Level("AddMaxHealth", 2, 1))
            + Item(9, "<isTremor>true</isTremor><TremorTime>1</TremorTime>")
            + Item(10, "<isLowHealthKillers>true</isLowHealthKillers><LowHealthKillersTime>10</LowHealthKillersTime>")
            + "</ArrayOfBuffItem>";

        // A new launch with no Config.xml and the given BuffItemList.xml; with assets, the buff system is spawned.
        public static Host Launch(bool assets = true, string buffItemList = null)
        {
            // With no Config.xml, the start is expected to use and write the default settings.
            File.Delete(Folder + "Config.xml");
            File.WriteAllText(Folder + "BuffItemList.xml", buffItemList ?? Items);
            // Clears the private static Instance so the list is read again from the file just
            // written, not kept from an earlier test.
            typeof(GlobalBuffItemList).GetField("Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Host host = new Host();
            host.Start();
            // The quarter-second wait lets frames run so the system can appear; PluginTests
            // expects none without assets.
            if (assets) Run(host, "assets", "wait 0.25");
            return host;
        }

        // Runs commands as typed in the example; returns what the game printed.
        public static string Run(Host host, params string[] commands)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Output is redirected only for these commands. The finally block restores the
            // previous writer even when an assertion throws.
            Console.SetOut(output);
            try
            {
                // Execute must return true for each command, so a mistyped command fails the test.
                foreach (string command in commands) Assert.True(host.Execute(command));
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }
    }
}
