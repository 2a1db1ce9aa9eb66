/*
 * Turns raw socket frames into a head plus a payload. Parse reads the head, marks commands not in
 * S2CCMD_FISH with cmd -1, and parses a payload only when bytes follow the first 8. Three racing
 * and sync commands carry UTF-8 JSON after those 8 bytes and come back as a dictionary; every
 * other command goes through ProtocolEx.ParsePayloadString.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using com.brabenor.fish.protocal;
using com.brabenor.socket;
using com.brabenor.tool;
using com.brabenor.protocol.fish;
using System.Text;


namespace com.brabenor.FishRunning2
{
	public class FishRunSocketManager : ISocketLisenterProcess
	{
		
		private bool IsCmdValid(int cmd)
		{
			if (!Enum.IsDefined(typeof(S2CCMD_FISH), cmd))
				return false;
			return true;
		}
		
		public object ParsePayload(int cmd, byte[] data)
		{
			if (!Enum.IsDefined(typeof(S2CCMD_FISH), cmd))
				return null;
			
			S2CCMD_FISH command = (S2CCMD_FISH)cmd;
			switch (command)
			{
			case S2CCMD_FISH.FACC_STATE_RACING:
			case S2CCMD_FISH.FACC1V1_SYNC_STATE:
			case S2CCMD_FISH.FACC1V1_STATE_RACING:
				var json1 = Encoding.UTF8.GetString(data, 8, data.Length - 8);
				// The as cast yields null if the JSON is not an object.
				return MiniJSON.Json.Deserialize(json1) as Dictionary<string, object>;
			default:
				return ProtocolEx.ParsePayloadString(data);
			}
		}
		
		public object[] Parse(byte[] data, ref int cmd)
		{
			object[] payload = new object[2];
			
			PayloadHead head = ProtocolEx.ParseHead(data);
			cmd = head.cmd;
			payload[0] = head;
			
			// payload[1] stays null for invalid commands and for frames of 8 bytes or fewer.
			if (!IsCmdValid(cmd))
			{
				cmd = -1;
				return payload;
			}
			
			if (data.Length > 8)
				payload[1] = ParsePayload(cmd, data);
			
			return payload;
		}
	}
}
