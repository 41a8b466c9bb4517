/*
 * Loads the buff settings at startup, publishes them through the EF_BuffSystem_GlobalObject
 * singleton and writes them back, then adds a wrist-menu button that spawns a config panel into
 * the player's hand. Every 0.2 seconds of frame time, Update checks whether the manager object
 * exists. Outside the main menu scene, it tries to spawn that object from the IM.OD asset table
 * and logs to the console while the asset or its ID is not available yet. The panel and the
 * manager are both looked up in IM.OD, so neither appears until those entries are registered.
 */
using BepInEx;
using Sodalite.Api;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using FistVR;
using EF.BuffSystem;

namespace EF.BepInPlug.BuffSystem
{
    [BepInPlugin("Ax.EF.BuffSystem.Plugin", "EF.BuffSystem.Plugin", "1.0.1")]

    [BepInDependency("nrgill28.Sodalite", "1.3.2")]
    [BepInProcess("h3vr.exe")]
    public class Plugin : BaseUnityPlugin
    {

        /// <summary>
        /// Stays null until the manager is spawned; a destroyed object also tests false in Update,
        /// so the manager would be spawned again.
        /// </summary>
        private GameObject BuffSystemManagerGameObject = null;

        private BuffSystemSetting Config = null;

        private float timer = 0f;

        private float UpdateRate = 0.2f;
        //-----------------------------------------------------------------Main stream

        public void Start()
        {
            // Runs before the button is added, so the global Config is set before the panel can be
            // opened.
            ReadConfig();
            WristMenuAPI.Buttons.Add(new WristMenuButton("BuffSystemConfig",BuffSystemConfig));

        }

        private void BuffSystemConfig(object sender, ButtonClickEventArgs args)
        {
            if(IM.OD.ContainsKey("EF.BuffSystem.ConfigPanel"))
            {
                // Result is read at once rather than awaited, so an asset that has not finished
                // loading goes to the else branch and the button must be pressed again.
                AnvilCallback<GameObject> anvil = IM.OD["EF.BuffSystem.ConfigPanel"].GetGameObjectAsync();

                if(anvil.Result)
                {
                    GameObject go = Instantiate(anvil.Result);
                    go.transform.position = GM.CurrentPlayerBody.LeftHand.position;
                    go.transform.rotation = GM.CurrentPlayerBody.LeftHand.rotation;
                    var FVRitem = go.GetComponent<FVRPhysicalObject>();
                    // The panel is placed at the left hand's pose and forced into Hands[0] as its
                    // held item.
                    FVRitem.m_hand = GM.CurrentMovementManager.Hands[0];
                    GM.CurrentMovementManager.Hands[0].ForceSetInteractable(FVRitem);
                    
                }
                else
                {
                    Console.Write("BuffSystem:Can't find config system object,please wait for the assets load or report a bug,current scene name : {0}", SceneManager.GetActiveScene().name);
                }
            }
            else
            {
                Console.Write("BuffSystem:Can't find config system object ID,please wait for the assets load or report a bug,current scene name : {0}", SceneManager.GetActiveScene().name);
            }
        }


        private void ReadConfig()
        {
            string path = ConfigHelper.CheckEFConfigFolder("BuffSystem");

            // A missing file and XML that cannot be read both end with default settings.
            if (File.Exists(path + "Config.xml"))
            {
                Config = StoreBuffSettingHelper.Read(path + "Config.xml");
                if (Config == null)
                {
                    Config = new BuffSystemSetting();
                }
            }
            else
            {
                Config = new BuffSystemSetting();
            }

            EF_BuffSystem_GlobalObject.GetInstance().Config = Config;


            // Written back every time, so a first run creates the file and an older file gains any
            // newly added fields with their defaults.
            StoreBuffSettingHelper.Store(path + "Config.xml", Config);
        }
            // Update is called once per frame
            public void Update()
        {
            timer += Time.deltaTime;
            if (timer >UpdateRate)
            {
                // Subtracting instead of resetting to zero carries leftover time into the next
                // interval.
                timer -= UpdateRate;
                if (BuffSystemManagerGameObject)
                {
                }
                else
                {
                    // No manager is spawned in the main menu; because the check repeats each
                    // interval, the manager appears once another scene is active and its asset is
                    // loaded.
                    if (SceneManager.GetActiveScene().name != "MainMenu3")
                    {
                        if (IM.OD.ContainsKey("EF.BuffSystem.Manager"))
                        {
                            AnvilCallback<GameObject> anvil = IM.OD["EF.BuffSystem.Manager"].GetGameObjectAsync();

                            if (anvil.Result)
                            {
                                BuffSystemManagerGameObject = Instantiate(anvil.Result);
                                BuffSystemManagerGameObject.transform.position = new Vector3(0, 10000f, 0);
                                BuffSystemManagerGameObject.transform.rotation = Quaternion.identity;

                                Console.Write("BuffSystem:Initialed new buff system object");
                            }
                            else
                            {
                                Console.Write("BuffSystem:Can't find buff system object,please wait for the assets load or report a bug,current scene name : {0}", SceneManager.GetActiveScene().name);
                            }
                        }
                        else
                        {
                            Console.Write("BuffSystem:Can't find buff system object ID,please wait for the assets load or report a bug,current scene name : {0}", SceneManager.GetActiveScene().name);
                        }
                    }
                }
            }
        }

        
    }
}
