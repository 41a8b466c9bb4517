// The host's part, on the stand-ins of stubs/: BepInEx finds the plug-in and keeps it across scenes,
// Unity runs frames and loads scenes, the game builds each scene (its settings, the player body, the
// movement manager with two hands, the wrist menu) and its asset loader puts the mod's two prefabs
// into IM.OD. Commands, one a line, drive the game as a player would.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BepInEx;
using EF.BuffSystem;
using EF.Essential.PostSystem;
using EF.VoiceSystem;
using FistVR;
using Sodalite.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace EF.Example
{
    /// <summary>
    /// Keeps no state of its own: what it builds lives in the statics GM, IM.OD and WristMenuAPI,
    /// so each command acts on whatever the last Start, scene or assets command left there.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Each simulated frame advances game time by this step, so wait 0.5 runs 30 frames.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        const string Usage = "usage: assets | scene NAME | wait SECONDS | mode TwoAxis|ArmSwinger|Teleport | walk X Y Z | fall METERS"
            + " | damage PERCENT | powerup ID | die | wrist open left|right | wrist close | wrist press TEXT | panel METHOD [NUMBER] | status | quit";

        /// <summary>
        /// Order matters: old objects go first, then the plug-ins join a kept object, then the
        /// scene load destroys only unkept objects, and the final frame runs each plug-in's Start.
        /// </summary>
        public void Start()
        {
            // Where the variable is absent, it is pointed at a profile folder beside the program,
            // so code that reads it gets a path rather than null.
            if (Environment.GetEnvironmentVariable("USERPROFILE") == null)
                Environment.SetEnvironmentVariable("USERPROFILE", System.IO.Path.Combine(AppContext.BaseDirectory, "profile"));
            // A new launch: nothing is left of an earlier one in this process.
            Application.Quit();
            IM.OD.Clear();
            WristMenuAPI.Buttons.Clear();

            // Kept, so that every later LoadScene leaves the plug-in components alive.
            GameObject bepInEx = new GameObject("BepInEx_Manager");
            UnityEngine.Object.DontDestroyOnLoad(bepInEx);
            // Each type in Manager's assembly that carries BepInPlugin becomes a component; a
            // plug-in type must derive from Component or the cast in AddComponent throws.
            foreach (Type type in typeof(Manager).Assembly.GetTypes())
            {
                BepInPlugin plugin = type.GetCustomAttribute<BepInPlugin>();
                if (plugin == null) continue;
                Console.WriteLine("BepInEx: loading " + plugin.Name + " " + plugin.Version);
                bepInEx.AddComponent(type);
            }
            LoadScene("IndoorRange");
            Engine.RunFrame(FrameTime);
        }

        /// <summary>
        /// The scene load destroys every unkept object, so the settings, movement manager, hands,
        /// body and wrist menu are built anew and GM repointed at them. The hands come first
        /// because the body's LeftHand takes the first hand's transform, and Wrist and Status take
        /// Hands[0] as left and Hands[1] as right.
        /// </summary>
        static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
            GM.CurrentSceneSettings = new GameObject("SceneSettings").AddComponent<FVRSceneSettings>();
            FVRMovementManager movement = new GameObject("MovementManager").AddComponent<FVRMovementManager>();
            movement.Hands = new[] { Hand("LeftHand", -0.3f, false), Hand("RightHand", 0.3f, true) };
            GM.CurrentMovementManager = movement;
            FVRPlayerBody body = new GameObject("PlayerBody").AddComponent<FVRPlayerBody>();
            body.m_startingHealth = body.Health = 100f;
            body.Head = new GameObject("Head").transform;
            body.Head.position = new Vector3(0f, 1.7f, 0f);
            body.LeftHand = movement.Hands[0].transform;
            GM.CurrentPlayerBody = body;
            WristMenuAPI.Instance = new GameObject("WristMenu").AddComponent<FVRWristMenu>();
        }

        /// <summary>
        /// Places a hand 1.2 m up and 0.4 m forward at the given x, rolled about z by 30 degrees
        /// for the left hand and -30 for the right, with its own pose-override object.
        /// </summary>
        static FVRViveHand Hand(string name, float x, bool right)
        {
            FVRViveHand hand = new GameObject(name).AddComponent<FVRViveHand>();
            hand.transform.position = new Vector3(x, 1.2f, 0.4f);
            hand.transform.rotation = Quaternion.AngleAxis(right ? -30f : 30f, new Vector3(0f, 0f, 1f));
            hand.PoseOverride = new GameObject(name + "PoseOverride").transform;
            hand.IsThisTheRightHand = right;
            return hand;
        }

        // The mod's asset bundle: the buff system and the config panel prefabs.
        static void LoadAssets()
        {
            // A prefab made with asset set is not in the scene: it gets no Start or Update, scene
            // loads leave it, and FindObjectsOfType skips it. Running assets twice replaces both
            // entries.
            GameObject manager = new GameObject("EF.BuffSystem.Manager", asset: true);
            EF_VoiceSystem voice = manager.AddComponent<EF_VoiceSystem>();
            voice.Source = manager.AddComponent<AudioSource>();
            voice.HitPainClips = new[] { Clip("HitPain1"), Clip("HitPain2"), Clip("HitPain3") };
            voice.FractureClip = Clip("Fracture");
            manager.AddComponent<Manager>().VoiceSystem = voice;
            IM.OD["EF.BuffSystem.Manager"] = new FVRObject { Prefab = manager };

            GameObject panel = new GameObject("EF.BuffSystem.ConfigPanel", asset: true);
            panel.AddComponent<FVRPhysicalObject>();
            Configer configer = panel.AddComponent<Configer>();
            // Each public Text field of Configer gets a Text component of its own; Status reads
            // the labels back through the same field list.
            foreach (FieldInfo label in Labels) label.SetValue(configer, panel.AddComponent<Text>());
            IM.OD["EF.BuffSystem.ConfigPanel"] = new FVRObject { Prefab = panel };
        }

        static AudioClip Clip(string name) => new AudioClip { name = name }; // a blank placeholder

        static FieldInfo[] Labels => typeof(Configer).GetFields().Where(f => f.FieldType == typeof(Text)).ToArray();

        // Runs one command; false once the game has ended.
        public bool Execute(string line)
        {
            // Runs of spaces yield no empty words; a blank line yields none at all, so
            // FirstOrDefault gives null and the command does nothing.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Parsed with the invariant culture, so 0.5 reads the same on every locale; a missing
            // word throws IndexOutOfRangeException and bad text FormatException, and both end in
            // Usage.
            float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            FVRMovementManager movement = GM.CurrentMovementManager;
            try
            {
                switch (words.FirstOrDefault())
                {
                    case null:
                        break;
                    case "assets":
                        LoadAssets();
                        break;
                    case "scene":
                        LoadScene(words[1]);
                        break;
                    case "wait":
                        // Seconds become a rounded count of frames: wait 0.01 rounds 0.6 up to 1
                        // frame, wait 0.005 rounds 0.3 down to none, and a negative time runs
                        // none.
                        for (int frames = (int)Math.Round(Number(1) / FrameTime); frames > 0; frames--) Engine.RunFrame(FrameTime);
                        break;
                    case "mode":
                        // The name must match a MovementMode member exactly, case included;
                        // anything else gives ArgumentException and so Usage.
                        movement.Mode = Enum.Parse<FVRMovementManager.MovementMode>(words[1]);
                        break;
                    case "walk":
                        movement.MoveInput = new Vector3(Number(1), Number(2), Number(3));
                        break;
                    case "fall":
                        // Frames run until they bring the fall distance to zero or below, then one
                        // more frame runs after that landing frame.
                        movement.FallDistance = Number(1);
                        while (movement.FallDistance > 0f) Engine.RunFrame(FrameTime);
                        Engine.RunFrame(FrameTime);
                        break;
                    case "damage":
                        GM.CurrentPlayerBody.TakeDamage(Number(1));
                        break;
                    case "powerup":
                        GM.CurrentSceneSettings.OnPowerupUse((PowerupType)int.Parse(words[1]));
                        break;
                    case "die":
                        GM.CurrentPlayerBody.KillPlayer(false);
                        break;
                    case "wrist":
                        // The action word is required; the second is optional and null when
                        // missing, which Wrist treats as a bad open or press.
                        Wrist(words[1], words.Length > 2 ? words[2] : null, movement);
                        break;
                    case "panel":
                        Panel(words, movement);
                        break;
                    case "status":
                        Status(movement);
                        break;
                    case "quit":
                        Application.Quit();
                        return false;
                    default:
                        Console.WriteLine(Usage);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
            {
                Console.WriteLine(Usage);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException); // as Unity logs an exception in a UI button's handler
            }
            return true;
        }

        /// <summary>
        /// Open copies the named hand's position and rotation as they are at that moment; close
        /// only clears the active flag. A button is found by its whole text, and since that text is
        /// one word, a button whose text holds a space cannot be pressed.
        /// </summary>
        static void Wrist(string action, string argument, FVRMovementManager movement)
        {
            FVRWristMenu menu = WristMenuAPI.Instance;
            if (action == "open" && (argument == "left" || argument == "right"))
            {
                FVRViveHand hand = movement.Hands[argument == "left" ? 0 : 1];
                menu.m_isActive = true;
                menu.m_currentHand = hand;
                menu.transform.position = hand.transform.position;
                menu.transform.rotation = hand.transform.rotation;
            }
            else if (action == "close")
            {
                menu.m_isActive = false;
            }
            else if (action == "press" && argument != null)
            {
                WristMenuButton button = WristMenuAPI.Buttons.FirstOrDefault(b => b.Text == argument);
                if (button == null) Console.WriteLine("no wrist menu button " + argument);
                else button.Press();
            }
            else
            {
                Console.WriteLine(Usage);
            }
        }

        // Presses a button of the config panel that the player holds, as its UI button does.
        static void Panel(string[] words, FVRMovementManager movement)
        {
            // The left hand is checked first; the bool test on a Unity object also treats a
            // destroyed interactable or panel as absent.
            Configer panel = movement.Hands.Select(h => h.CurrentInteractable ? h.CurrentInteractable.gameObject.GetComponent<Configer>() : null).FirstOrDefault(c => c);
            // DeclaredOnly keeps to methods Configer declares itself, so inherited public methods
            // cannot be called.
            MethodInfo method = typeof(Configer).GetMethod(words[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            // Each further word must be an integer; panel X 1.5 gives FormatException and so
            // Usage.
            object[] arguments = words.Skip(2).Select(w => (object)int.Parse(w)).ToArray();
            // Only the parameter count is checked; an argument of the wrong type makes Invoke
            // throw ArgumentException, which Execute turns into Usage. A bad method name prints
            // Usage even with no panel held.
            if (method == null || method.GetParameters().Length != arguments.Length) Console.WriteLine(Usage);
            else if (!panel) Console.WriteLine("no config panel in hand");
            else method.Invoke(panel, arguments);
        }

        static void Status(FVRMovementManager movement)
        {
            FVRPlayerBody body = GM.CurrentPlayerBody;
            string F(float value) => value.ToString("0.###", CultureInfo.InvariantCulture);
            Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", time " + F(Time.timeSinceLevelLoad) + ", mode " + movement.Mode);
            Console.WriteLine("health " + F(body.Health) + " / " + F(body.m_startingHealth));
            Console.WriteLine("velocity twoAxis " + movement.m_twoAxisVelocity + ", armSwinger " + movement.m_armSwingerVelocity);
            Console.WriteLine("muscleMeat " + body.m_isMuscleMeat + " " + F(body.m_buffTime_MuscleMeat) + ", weakMeat " + body.m_isWeakMeat + " " + F(body.m_debuffTime_WeakMeat)
                + ", muscleMeatPower " + F(body.m_muscleMeatPower));
            Console.WriteLine("damPowerUp " + body.m_isDamPowerUp + " " + F(body.m_buffTime_DamPowerUp) + ", damPowerDown " + body.m_isDamPowerDown + " " + F(body.m_debuffTime_DamPowerDown)
                + ", damageMult " + F(body.m_damageMult));
            // Each public field gives its name less the first three characters and the sum of its
            // values, so CL_brightness holding 0.2 and 0.3 prints brightness=0.5; each field must
            // be a List<PostFloatChange> or the cast throws.
            Console.WriteLine("post " + string.Join(" ", typeof(GlobalPostChangeList).GetFields().Select(f =>
                f.Name.Substring(3) + "=" + F(((System.Collections.Generic.List<PostFloatChange>)f.GetValue(GlobalPostChangeList.GetInstance())).Sum(c => c.Value)))));
            FVRPhysicalObject held = movement.Hands[0].CurrentInteractable;
            Console.WriteLine("hands left " + movement.Hands[0].PoseOverride.localPosition + ", right " + movement.Hands[1].PoseOverride.localPosition
                + ", left holds " + (held ? held.gameObject.name : "nothing"));
            // Only objects in the scene are found, so the prefab in IM.OD is never listed, while
            // each copy in the scene is.
            Manager[] buffSystems = UnityEngine.Object.FindObjectsOfType<Manager>();
            Console.WriteLine("buff system " + (buffSystems.Length == 0 ? "none" : string.Join(", ", buffSystems.Select(m => "at " + m.transform.position))));
            // The last panel made is the one shown; with none, the line is left out.
            Configer panel = UnityEngine.Object.FindObjectsOfType<Configer>().LastOrDefault();
            if (panel) Console.WriteLine("panel " + string.Join(" | ", Labels.Select(l => ((Text)l.GetValue(panel)).text)));
        }
    }
}
