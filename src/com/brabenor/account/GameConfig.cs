/*
 * Copies the server address, game number, agent and three version strings out of two Config
 * objects. Port and game go through int.Parse, so a non-integer value in either makes the
 * constructor throw.
 */
using UnityEngine;
using com.brabenor.tool;

namespace com.brabenor.account
{
    public class GameConfig
    {
        public string ip;
        public int port;
        public int game;
        public string agent;
        public string ProcotolVersion;
        public string ClientVersion;
        public string BundleVersion;

        public GameConfig(Config config,Config config_version)
        {
            this.ip = config.GetValue("ip");
            this.port = int.Parse(config.GetValue("port"));
            this.game = int.Parse(config.GetValue("game"));
            this.agent = config.GetValue("agent");
            this.ProcotolVersion = config_version.GetValue("ProcotolVersion");
            this.ClientVersion = config_version.GetValue("ClientVersion");
            this.BundleVersion = config_version.GetValue("BundleVersion");
        }
    }
}
