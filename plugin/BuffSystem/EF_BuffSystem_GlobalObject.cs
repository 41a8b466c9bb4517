/*
 * Process-wide holder for the current BuffSystemSetting. The private constructor and the eagerly
 * built static Instance make GetInstance return the same object every time. StoreConfig writes
 * whatever Config holds to the same Config.xml that the plugin reads at startup.
 */
namespace EF.BuffSystem
{
    public class EF_BuffSystem_GlobalObject
    {

        public BuffSystemSetting Config;

        private EF_BuffSystem_GlobalObject()
        {

        }

        public void StoreConfig()
        {
            string path = ConfigHelper.CheckEFConfigFolder("BuffSystem");
            StoreBuffSettingHelper.Store(path + "Config.xml", Config);
        }

        private static readonly EF_BuffSystem_GlobalObject Instance = new EF_BuffSystem_GlobalObject();

        public static EF_BuffSystem_GlobalObject GetInstance()
        {
            return Instance;
        }


    }
}
