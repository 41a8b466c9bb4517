/*
 * Checks the plug-in's startup and menu side through the Game helpers. It covers how each Host
 * start writes, reads back or replaces the config file, and the single wrist-menu button. It also
 * covers the config panel that button puts in the left hand, with its toggles and number changes
 * saved to Config.xml. Last comes the spawning of one Manager in each level scene and none in the
 * main menu.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using EF.BuffSystem;
using EF.Essential.PostSystem;
using EF.Example;
using FistVR;
using Sodalite.Api;
using UnityEngine.UI;
using Xunit;
using static EF.Tests.Game;

namespace EF.Tests
{
    public class PluginTests
    {
        /// <summary>
        /// Collects the text of every public Text field of the panel, in the order reflection lists
        /// them; the label arrays compared below rely on that order being the same on each call.
        /// </summary>
        static string[] Labels(Configer panel) =>
            typeof(Configer).GetFields().Where(f => f.FieldType == typeof(Text)).Select(f => ((Text)f.GetValue(panel)).text).ToArray();

        [Fact]
        public void StartWritesOrReadsConfigAndAddsTheWristButton()
        {
            // Without Config.xml, the start must write one holding the defaults, in which fracture
            // is disabled.
            Launch(assets: false);
            Assert.Equal(new BuffSystemSetting().PerShotBleedingChance, StoreBuffSettingHelper.Read(Folder + "Config.xml").PerShotBleedingChance);
            Assert.True(Config.DisableFracture);
            Assert.Equal("BuffSystemConfig", WristMenuAPI.Buttons.Single().Text);

            // A stored value must survive a new Host start.
            Config.PerShotBleedingChance = 42;
            EF_BuffSystem_GlobalObject.GetInstance().StoreConfig();
            new Host().Start();
            Assert.Equal(42, Config.PerShotBleedingChance);

            // An unreadable file gives back the defaults, and the file is rewritten with them, so
            // the bleeding chance is 10 again.
            File.WriteAllText(Folder + "Config.xml", "not a config");
            new Host().Start();
            Assert.Equal(10, Config.PerShotBleedingChance);
            Assert.Equal(10, StoreBuffSettingHelper.Read(Folder + "Config.xml").PerShotBleedingChance);
        }

        [Fact]
        public void WristButtonPutsAConfigPanelInTheLeftHandOnceTheAssetsAreThere()
        {
            Host host = Launch(assets: false);
            // Without the assets, pressing the button prints an error and makes no panel.
            Assert.Contains("Can't find config system object ID", Run(host, "wrist press BuffSystemConfig"));
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<Configer>());

            // Once the assets are loaded, the panel is forced into the left hand (Hands[0]). It
            // holds that hand as m_hand and takes its position and rotation.
            Run(host, "assets", "wrist press BuffSystemConfig");
            FVRViveHand left = GM.CurrentMovementManager.Hands[0];
            FVRPhysicalObject panel = left.CurrentInteractable;
            Assert.Same(panel.gameObject.GetComponent<Configer>(), UnityEngine.Object.FindObjectsOfType<Configer>().Single());
            Assert.Same(left, panel.m_hand);
            Assert.Equal(left.transform.position, panel.transform.position);
            Assert.Equal(left.transform.rotation, panel.transform.rotation);
        }

        [Fact]
        public void ConfigPanelShowsTogglesAndSavesEachSetting()
        {
            Host host = Launch();
            Run(host, "wrist press BuffSystemConfig", "wait 0.05");
            Configer panel = UnityEngine.Object.FindObjectsOfType<Configer>().Single();
            // The default labels show fracture and breath audio off; the two 10s are the bleeding
            // chance and the fracture height.
            Assert.Equal(new[] { "AllDebuff:ON", "AllGoodBuff:ON", "Bleeding:ON", "Pain:ON", "Fracture:OFF", "Tunnelvision:ON", "LowHealthFX:ON",
                "10", "10", "Tremor:ON", "Injure:ON", "BreathAudio:OFF", "TookDamageAudio:ON", "TnHItemStore:ON" }, Labels(panel));

            // Each Toggle method must change exactly one label and rewrite Config.xml at once.
            // After all of them, fracture has gone from OFF to ON and is saved as enabled.
            foreach (MethodInfo toggle in typeof(Configer).GetMethods().Where(m => m.Name.StartsWith("Toggle")))
            {
                string[] labels = Labels(panel);
                string saved = File.ReadAllText(Folder + "Config.xml");
                Run(host, "panel " + toggle.Name);
                Assert.Single(Labels(panel).Where((label, i) => label != labels[i]));
                Assert.NotEqual(saved, File.ReadAllText(Folder + "Config.xml"));
            }
            Assert.Equal("Fracture:ON", panel.Fracture.text);
            Assert.False(StoreBuffSettingHelper.Read(Folder + "Config.xml").DisableFracture);

            // Changes add to the current values: 10 + 5 = 15 and 10 − 3 = 7, both shown and saved.
            Run(host, "panel ChangeBleedingChance 5", "panel ChangeFractureHeight -3");
            Assert.Equal(("15", "7"), (panel.BleedingChance.text, panel.FractureHeight.text));
            BuffSystemSetting stored = StoreBuffSettingHelper.Read(Folder + "Config.xml");
            Assert.Equal((15, 7f), (stored.PerShotBleedingChance, stored.FractureHeight));
        }

        [Fact]
        public void BuffSystemIsSpawnedOnceInEachLevelButNotInTheMainMenu()
        {
            Host host = Launch(assets: false);
            // No Manager appears without the assets, however long frames run.
            Run(host, "wait 0.5");
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<Manager>());

            // Once spawned, the same Manager stays and adds a single CL_rbcount entry.
            Run(host, "assets", "wait 0.2");
            Manager first = SpawnedManager;
            Run(host, "wait 1");
            Assert.Same(first, SpawnedManager);
            Assert.Single(GlobalPostChangeList.GetInstance().CL_rbcount);

            // Loading MainMenu3 destroys the Manager, so the implicit bool on first is false, and
            // its post entry is gone. No new one spawns there.
            Run(host, "scene MainMenu3", "wait 1");
            Assert.False(first);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<Manager>());
            Assert.Empty(GlobalPostChangeList.GetInstance().CL_rbcount);

            // A new level spawns a new Manager.
            Run(host, "scene IndoorRange", "wait 0.2");
            Assert.NotSame(first, SpawnedManager);
        }
    }
}
