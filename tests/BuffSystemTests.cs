/*
 * Drives the buff system through the example host's commands (hits, powerups, waits, walking,
 * falls and wrist-menu presses) and checks the results on the player body, the movement manager,
 * the hands and the post-process channels. Each test begins with Launch, which gives default
 * settings and the ten items of Game.Items, so the powerup numbers used here are those item IDs.
 * Settings are changed through Config after Launch and before the commands they should affect.
 * Most checks follow a wait command so that frames run between the action and the check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EF.BuffSystem;
using EF.Essential.BuffSystem;
using EF.Essential.PostSystem;
using EF.Example;
using FistVR;
using Sodalite.Api;
using UnityEngine;
using Xunit;
using static EF.Tests.Game;

namespace EF.Tests
{
    public class BuffSystemTests
    {
        static GlobalPostChangeList Post => GlobalPostChangeList.GetInstance();
        /// <summary>
        /// Several sources can add entries to one post-process channel, so checks compare the sum
        /// of a channel rather than single entries.
        /// </summary>
        static float Sum(List<PostFloatChange> values) => values.Sum(c => c.Value);
        static FVRPlayerBody Body => GM.CurrentPlayerBody;

        /// <summary>
        /// Passes when every public field of BuffStat is at rest: a list field must be empty and
        /// any other field must equal the default of its type, such as false or 0. The field name
        /// is the failure message.
        /// </summary>
        static void AssertAllEnded(BuffStat stat)
        {
            foreach (FieldInfo field in typeof(BuffStat).GetFields())
            {
                object value = field.GetValue(stat);
                Assert.True(value is IList list ? list.Count == 0 : value.Equals(Activator.CreateInstance(field.FieldType)), field.Name);
            }
        }

        /// <summary>
        /// Compares vectors by the length of their difference, with a tolerance of 1e-4, since the
        /// velocities come from float products such as 1 × 1.4.
        /// </summary>
        static void AssertNear(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-4f, expected + " != " + actual);

        [Fact]
        public void DamageGivesPainBleedingMaxHealthLossSpeedDownAndPainAudio()
        {
            Host host = Launch();
            // These tests set chance settings to 100 to make a roll happen and to -1 to keep it
            // from happening.
            Config.PerShotBleedingChance = 100;
            Config.LowArmorPerShotSpeedDownChance = 100;
            Run(host, "wait 2");
            // A hit of 0.2 takes 20 of the 100 starting health. The test expects the pain clip,
            // the post-process values below and a max health cut of 3, down to 97.
            Assert.Contains("AudioSource: plays HitPain", Run(host, "damage 0.2", "wait 0.1"));
            Assert.Equal(6f, Sum(Post.CL_rbcount));
            Assert.Equal(-0.3f, Sum(Post.CL_rbdesat), 3);
            Assert.Equal(0.578f, Sum(Post.CL_rbdist), 3);
            Assert.Equal(-0.22f, Sum(Post.CL_brightness), 3);
            Assert.Equal(97f, Body.m_startingHealth, 3);
            // One bleeding level is expected, and a speed level of -2 from the speed-down forced
            // by the chance of 100.
            Assert.Equal((1, -2), (SpawnedManager.ThisFrameBleedingLevel, SpawnedManager.ThisFrameSpeedUpLevel));

            Run(host, "damage 0.1", "wait 0.1");
            // A second, smaller hit adds to the levels already there; the expected 4 is written as
            // its parts.
            Assert.Equal(1 + 1 + 2, SpawnedManager.ThisFrameBleedingLevel);
        }

        [Fact]
        public void DamageResistPainkillersAudioSettingAndMaxReductionCapRuleTheHit()
        {
            Host host = Launch();
            Config.LowArmorPerShotSpeedDownChance = 100;
            Config.PerShotBleedingChance = -1;
            Config.MultShotBleedingChance = -1;
            Config.DisableTookDamageAudio = true;
            Config.MaxMaxHealthReducePercent = 0.05f;
            // Item 5 gives DamageResist level 5, and item 4 gives painkillers after its 1-second
            // delay, so the 1.1-second wait has both active before the hit.
            Run(host, "powerup 5", "powerup 4", "wait 1.1");
            Assert.DoesNotContain("AudioSource", Run(host, "damage 0.8"));
            // TakeDamage alone would leave 100 − 0.8 × 100 = 20; the expected 60 means 40 of the
            // hit is held back while those buffs are on.
            Assert.Equal(20f + 40f, Body.Health, 3);

            Run(host, "wait 0.1");
            // MaxMaxHealthReducePercent caps the max health cut at 0.05 × 100 = 5, so starting
            // health falls only to 95 from this large hit.
            Assert.Equal(95f, Body.m_startingHealth, 3);
            // With both bleeding chances at -1, no bleeding starts. Speed stays at 0 even though
            // the speed-down chance is 100, while pain level 2 is still expected.
            Assert.Equal((2, 0, 0), (SpawnedManager.ThisFramePainLevel, SpawnedManager.ThisFrameSpeedUpLevel, SpawnedManager.ThisFrameBleedingLevel));
            Assert.Equal(0f, Sum(Post.CL_rbcount));
        }

        [Fact]
        public void DisableSettingsStopTheirDebuff()
        {
            Host host = Launch();
            Config.PerShotBleedingChance = 100;
            // Each flag must block its own effect from the 0.8 hit: no bleeding or pain entries,
            // no max health cut and no low-health screen effect.
            Config.DisableBleeding = Config.DisablePain = Config.DisableMaxHealthReduce = Config.DisableLowHealthEffect = true;
            Run(host, "damage 0.8", "wait 0.1");
            Assert.Empty(SpawnedManager.CurrentBuffEffect.BleedingList);
            Assert.Empty(SpawnedManager.CurrentBuffEffect.PainList);
            Assert.Equal(100f, Body.m_startingHealth);
            Assert.Equal(0f, Sum(Post.CL_lowhealthenable));

            // DisableAllDebuff then also blocks tunnel vision (item 3) and tremor (item 9).
            Config.DisableAllDebuff = true;
            Run(host, "powerup 3", "powerup 9", "wait 0.1");
            Assert.False(SpawnedManager.CurrentBuffEffect.isTunnelvision || SpawnedManager.CurrentBuffEffect.isTremor);
        }

        [Fact]
        public void PowerupsApplyTheirItemAtOnceAndTheDelayedEffectAfterItsDelay()
        {
            Host host = Launch();
            Config.DisableMaxHealthReduce = true;
            Config.PerShotBleedingChance = Config.MultShotBleedingChance = Config.LowArmorPerShotSpeedDownChance = -1;
            // The hit leaves 50 health, and item 1 adds 0.25 of 100 at once, with no wait, giving
            // 75.
            Run(host, "damage 0.5", "powerup 1");
            Assert.Equal(75f, Body.Health, 3);

            // Powerup 99 has no item in the list and must change nothing.
            Run(host, "powerup 99", "wait 0.1");
            Assert.Equal(75f, Body.Health, 3);
            Assert.Empty(SpawnedManager.CurrentBuffEffect.SpeedUpList);

            // Item 2's speed level and item 3's tunnel vision show after 0.8 seconds. Item 4's
            // painkillers have a 1-second delay, so they start only after the further 0.3 seconds.
            Run(host, "powerup 2", "powerup 3", "powerup 4", "wait 0.8");
            Assert.Equal(2, SpawnedManager.ThisFrameSpeedUpLevel);
            Assert.Equal(1f, Sum(Post.CL_tunnelvisionenable));
            Assert.False(SpawnedManager.CurrentBuffEffect.isPainkillers);
            Run(host, "wait 0.3");
            Assert.True(SpawnedManager.CurrentBuffEffect.isPainkillers);
        }

        [Fact]
        public void UnreadableBuffItemListGivesNoItems()
        {
            // A list cut off in the middle of an element can't be read. The test expects an empty
            // item list, and powerup 1 must add no health.
            Host host = Launch(buffItemList: "<ArrayOfBuffItem><BuffItem><ID>1");
            Body.Health = 50f;
            Run(host, "powerup 1", "wait 0.1");
            Assert.Equal(50f, Body.Health);
            Assert.Empty(GlobalBuffItemList.GetInstance().List);
        }

        [Fact]
        public void DeathEndsAllBuffsAndDebuffs()
        {
            Host host = Launch();
            // After several buffs, a hit and death, every BuffStat field must be at rest and every
            // post-process channel must sum to 0.
            Run(host, "powerup 2", "powerup 3", "powerup 9", "damage 0.3", "wait 0.1", "die", "wait 0.1");
            AssertAllEnded(SpawnedManager.CurrentBuffEffect);
            Assert.All(typeof(GlobalPostChangeList).GetFields(), f => Assert.Equal(0f, Sum((List<PostFloatChange>)f.GetValue(Post))));

            // A full-life hit leaves 0 health, so TakeDamage kills the player; the bleeding from
            // item 6 must end with it.
            Run(host, "powerup 6", "damage 1", "wait 0.1");
            AssertAllEnded(SpawnedManager.CurrentBuffEffect);
        }

        [Fact]
        public void BleedingTakesHealthDownToOneOrKillsAndHealingGivesItBack()
        {
            Host host = Launch();
            Body.Health = 50f;
            // Bleeding level 5 for one second takes health from 50 to between 48.6 and 48.9 and
            // sets the distortion channel to 1.
            Run(host, "powerup 6", "wait 1");
            Assert.InRange(Body.Health, 48.6f, 48.9f);
            Assert.Equal(1f, Sum(Post.CL_distortstrength));
            // Near the bottom, bleeding must stop at 1 health rather than go below.
            Body.Health = 1.05f;
            Run(host, "wait 0.2");
            Assert.Equal(1f, Body.Health);

            // With BleedingCauseDead on, the bleeding list is expected to empty within a tenth of
            // a second.
            Config.BleedingCauseDead = true;
            Run(host, "wait 0.1");
            Assert.Empty(SpawnedManager.CurrentBuffEffect.BleedingList);

            // ContinuedHeal (item 7) from 99 must stop at the starting health of 100, not go over
            // it.
            Body.Health = 99f;
            Run(host, "powerup 7", "wait 1");
            Assert.Equal(100f, Body.Health);
        }

        [Fact]
        public void StrengthDamageScalerAndMaxHealthBuffsSetThePlayerBodyUntilTheyEnd()
        {
            Host host = Launch();
            Config.PerShotBleedingChance = Config.MultShotBleedingChance = -1;
            // Item 8 gives three one-second buffs at once, after the 0.2 hit has cut max health to
            // 97.
            Run(host, "damage 0.2", "powerup 8", "wait 0.2");
            // StrengthUp level 2 sets muscle power to 2.3. DamageScaler level -1 sets a 0.8 damage
            // multiplier with the power-down flag. AddMaxHealth level 2 adds 20 to the 97.
            Assert.Equal((2.3f, true), (Body.m_muscleMeatPower, Body.m_isMuscleMeat));
            Assert.Equal((0.8f, true), (Body.m_damageMult, Body.m_isDamPowerDown));
            Assert.Equal(117f, Body.m_startingHealth, 3);

            // Once the buffs end, both body values return to 1 with their flags off, and max
            // health returns to 97.
            Run(host, "wait 2.5");
            Assert.Equal((1f, false, 1f, false), (Body.m_muscleMeatPower, Body.m_isMuscleMeat, Body.m_damageMult, Body.m_isDamPowerDown));
            Assert.Equal(97f, Body.m_startingHealth, 3);
        }

        [Fact]
        public void SpeedUpScalesWalkingWithinItsMaxLevelUntilItEnds()
        {
            Host host = Launch();
            // Walking input (1, 0, 1) with speed level 2 from item 2 is expected to be scaled 1.4
            // times.
            Run(host, "walk 1 0 1", "powerup 2", "wait 0.2");
            AssertNear(new Vector3(1.4f, 0f, 1.4f), GM.CurrentMovementManager.m_twoAxisVelocity);
            // Two more speed items must stop at SpeedUpMaxLevel, where the arm-swinger velocity is
            // expected to be doubled; the movement manager carries the input in both mode
            // velocities.
            Run(host, "powerup 2", "powerup 2", "wait 0.1");
            Assert.Equal(Config.SpeedUpMaxLevel, SpawnedManager.ThisFrameSpeedUpLevel);
            AssertNear(new Vector3(2f, 0f, 2f), GM.CurrentMovementManager.m_armSwingerVelocity);
            // After the 1-second speed buff has run out, the velocity is the plain input.
            Run(host, "wait 1.5");
            AssertNear(new Vector3(1f, 0f, 1f), GM.CurrentMovementManager.m_twoAxisVelocity);
        }

        [Fact]
        public void ScreenEffectsFollowLowHealthTunnelVisionAndPainkillers()
        {
            Host host = Launch();
            Body.Health = 20f;
            Run(host, "wait 0.1");
            // At 20 health the low-health strength is expected to be 1 − 0.1/0.3 ≈ 0.667, and
            // saturation is −0.55 times that strength.
            Assert.Equal((1f - 0.1f / 0.3f, -0.55f * (1f - 0.1f / 0.3f)), (Sum(Post.CL_lowhealthenable), Sum(Post.CL_saturation)));
            // Item 10's low-health killer switches that effect off while it lasts.
            Run(host, "powerup 10", "wait 0.1");
            Assert.Equal(0f, Sum(Post.CL_lowhealthenable));

            // After 1.1 seconds, tunnel vision (1 second) is over and item 4's painkillers have
            // started; the three channels hold the painkiller values.
            Run(host, "powerup 3", "powerup 4", "wait 1.1");
            Assert.Equal((0.25f, 1.15f, 1.5f), (Sum(Post.CL_brightness), Sum(Post.CL_lsscale), Sum(Post.CL_lscount)));
            Assert.Equal(0f, Sum(Post.CL_tunnelvisionenable));
            // 1.2 seconds later the painkillers have ended too, and the channels are back at 0.
            Run(host, "wait 1.2");
            Assert.Equal((0f, 0f, 0f), (Sum(Post.CL_brightness), Sum(Post.CL_lsscale), Sum(Post.CL_lscount)));
        }

        [Theory]
        [InlineData("TwoAxis")]
        [InlineData("ArmSwinger")]
        public void FallHigherThanFractureHeightFracturesOnceFractureIsOn(string mode)
        {
            Host host = Launch();
            // Fracture is off by default, so a 12-metre fall does nothing.
            Run(host, "mode " + mode, "walk 1 0 1", "fall 12", "wait 0.1");
            Assert.False(SpawnedManager.CurrentBuffEffect.isFracture);

            // The panel toggle turns fracture on. A fall of 8 stays below the fracture height of
            // 10, the panel's default.
            Run(host, "wrist press BuffSystemConfig", "wait 0.05", "panel ToggleDisableFracture", "fall 8", "wait 0.1");
            Assert.False(SpawnedManager.CurrentBuffEffect.isFracture);

            // A 12-metre fall then plays the fracture clip, and the current mode's velocity is
            // expected at half the (1, 0, 1) input.
            Assert.Contains("AudioSource: plays Fracture", Run(host, "fall 12", "wait 0.1"));
            Assert.True(SpawnedManager.CurrentBuffEffect.isFracture);
            AssertNear(new Vector3(0.5f, 0f, 0.5f), mode == "TwoAxis" ? GM.CurrentMovementManager.m_twoAxisVelocity : GM.CurrentMovementManager.m_armSwingerVelocity);
        }

        [Fact]
        public void TremorShakesBothHandsWithinItsRangeThenPutsThemBack()
        {
            Host host = Launch();
            FVRViveHand[] hands = GM.CurrentMovementManager.Hands;
            // Hand 0 starts with an offset and hand 1 at zero, so the test can check that each is
            // put back to its own pose.
            hands[0].PoseOverride.localPosition = new Vector3(0.1f, 0f, 0f);
            Run(host, "powerup 9");
            float largest = 0f;
            // Over 50 frames of about 1/60 s, both hands must share the same local position. The
            // largest distance from zero must be nonzero and at most 0.05.
            for (int frame = 0; frame < 50; frame++)
            {
                Run(host, "wait 0.0167");
                Assert.Equal(hands[0].PoseOverride.localPosition, hands[1].PoseOverride.localPosition);
                largest = Math.Max(largest, hands[0].PoseOverride.localPosition.magnitude);
            }
            Assert.InRange(largest, 1e-4f, 0.05f + 1e-6f);

            // After the 1-second tremor ends, each hand's original local position is restored.
            Run(host, "wait 0.5");
            Assert.Equal((new Vector3(0.1f, 0f, 0f), Vector3.zero), (hands[0].PoseOverride.localPosition, hands[1].PoseOverride.localPosition));
        }

        [Fact]
        public void BuffSystemStandsBesideTheOpenWristMenuAndFarAwayWhenClosed()
        {
            Host host = Launch();
            Transform menu = WristMenuAPI.Instance.transform;
            Transform buffSystem = SpawnedManager.transform;
            // With the menu on the right hand, the system sits 0.267 along the menu's left and
            // 0.05 up. On the left hand it sits 0.06 to the right and 0.05 up.
            Run(host, "wrist open right", "wait 0.02");
            AssertNear(menu.position + menu.right * -0.267f + menu.up * 0.05f, buffSystem.position);
            Run(host, "wrist open left", "wait 0.02");
            AssertNear(menu.position + menu.right * 0.06f + menu.up * 0.05f, buffSystem.position);
            // Closing the menu moves the system to a fixed point far away.
            Run(host, "wrist close", "wait 0.02");
            Assert.Equal(new Vector3(10000f, 10000f, 500f), buffSystem.position);
        }
    }
}
