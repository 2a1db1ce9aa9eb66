/*
 * Converts between network packets and objects. Incoming data is read as an 8-byte head of userid,
 * gameid and cmd, followed by UTF-8 JSON. Outgoing packets are built as a 2-byte length, the head
 * fields and then the payload bytes. Numbers are big-endian, with bytes reversed on little-endian
 * hosts. ReadInt and ReadUint16 share static scratch arrays that every call overwrites.
 */
using UnityEngine;
using System;
using com.brabenor.tool;
using com.brabenor.fish.protocal;

public static class ProtocolEx
{
    public const string tag_protocolex = "protocolex";
    private static System.Text.Encoding encoding = System.Text.Encoding.UTF8;
    private static byte[] temp_int = new byte[4];
    private static byte[] temp_short = new byte[2];
    public static PayloadHead ParseHead(byte[] data)
    {
        // Incoming data starts with the head itself, with no length prefix: userid in bytes 0 to
        // 3, gameid in 4 to 5 and cmd in 6 to 7.
        var userid = ReadInt(data, 0);
        var gameid = ReadUint16(data, 4);
        var cmd = ReadUint16(data, 6);
        return new PayloadHead(userid, gameid, cmd);
    }
    public static byte ReadByte(byte[] data, int offset)
    {
        return data[offset];
    }
    public static int ReadInt(byte[] data, int offset)
    {
        // For example, bytes 00 00 01 02 at the offset read as 258.
        ResetData(temp_int);
        Array.Copy(data, offset, temp_int, 0, 4);
        if (System.BitConverter.IsLittleEndian)
        {
            Array.Reverse(temp_int);
        }
        return System.BitConverter.ToInt32(temp_int, 0);
    }
    public static ushort ReadUint16(byte[] data, int offset)
    {
        // For example, bytes 01 00 read as 256.
        ResetData(temp_short);
        Array.Copy(data, offset, temp_short, 0, 2);
        if (System.BitConverter.IsLittleEndian)
        {
            Array.Reverse(temp_short);
        }
        return System.BitConverter.ToUInt16(temp_short, 0);
    }
    private static void ResetData(byte[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = 0;
        }
    }

    /// data 会包含头，取payload需要offset 8
    public static T ParsePayload<T>(byte[] data) where T : ISerializableJson, new()
    {
        // Skips PayloadHeadSize bytes and reads the rest as UTF-8 JSON, logging it before
        // deserializing into T.
        var payload_str = encoding.GetString(data, PayloadHead.PayloadHeadSize, data.Length - PayloadHead.PayloadHeadSize);
        TestTool.Log(tag_protocolex, "Parse Payload:" + typeof(T) + "   " + payload_str);
        return JsonConvert.Deserialize<T>(payload_str);
    }

    // data 会包含头，取payload需要offset 8
    public static PayloadString ParsePayloadString(byte[] data)
    {
        var payload_str = encoding.GetString(data, PayloadHead.PayloadHeadSize, data.Length - PayloadHead.PayloadHeadSize);
        // The JSON must be a top-level string; any other value makes the as-cast yield null, which
        // is passed on to PayloadString.
        return new PayloadString(MiniJSON.Json.Deserialize(payload_str) as string);
    }

    // send string typed payload
    public static byte[] GetData(PayloadHead message, ISerializableJson payload)
    {
        // The length field counts the head plus the payload's UTF-8 bytes but not its own two
        // bytes. Because it is a ushort, that total must stay within 65535.
        ushort length = PayloadHead.PayloadHeadSize;
        string payload_str = null;
        if (payload != null)
        {
            payload_str = JsonConvert.Serialize(payload);
            ushort byte_payload_length = (ushort)encoding.GetByteCount(payload_str);
            length += byte_payload_length;
        }
        // packet length = payload length(2 byte) + protocol length + payload length
        var data = new byte[length + 2];

        // Offsets 2, 6 and 8 give userid four bytes and gameid and cmd two each, and the payload
        // starts at 10, right after them.
        AddBuff(data, GetBytes(length), 0);
        AddBuff(data, GetBytes(message.userid), 2);
        AddBuff(data, GetBytes(message.gameid), 6);
        AddBuff(data, GetBytes(message.cmd), 8);
        // A null or empty payload leaves a head-only packet.
        if (!string.IsNullOrEmpty(payload_str))
        {
            TestTool.Log(tag_protocolex, "Protocol Str:" + payload_str);
            encoding.GetBytes(payload_str, 0, payload_str.Length, data, 10);
        }
        return data;
    }

    // send string typed payload
    public static byte[] GetData(PayloadHead message, PayloadString payload)
    {
        ushort length = PayloadHead.PayloadHeadSize;
        string payload_str = null;
        if (payload != null)
        {
            // Same layout as the ISerializableJson overload, with the text taken from ToJson.
            payload_str = payload.ToJson();
            ushort byte_payload_length = (ushort)encoding.GetByteCount(payload_str);
            length += byte_payload_length;
        }
        // packet length = payload length(2 byte) + protocol length + payload length
        var data = new byte[length + 2];

        AddBuff(data, GetBytes(length), 0);
        AddBuff(data, GetBytes(message.userid), 2);
        AddBuff(data, GetBytes(message.gameid), 6);
        AddBuff(data, GetBytes(message.cmd), 8);
        if (!string.IsNullOrEmpty(payload_str))
        {
            encoding.GetBytes(payload_str, 0, payload_str.Length, data, 10);
        }
        return data;
    }
    public static byte[] GetData(PayloadHead message, byte[] payload = null)
    {
        ushort length = PayloadHead.PayloadHeadSize;
        if (payload != null)
        {
            // Raw bytes are copied unchanged after the head, and a null payload gives a head-only
            // packet.
            ushort byte_payload_length = (ushort)payload.Length;
            length += byte_payload_length;
        }
        // packet length = payload length(2 byte) + protocol length + payload length
        var data = new byte[length + 2];

        AddBuff(data, GetBytes(length), 0);
        AddBuff(data, GetBytes(message.userid), 2);
        AddBuff(data, GetBytes(message.gameid), 6);
        AddBuff(data, GetBytes(message.cmd), 8);
        if (payload != null)
        {
            Array.Copy(payload, 0, data, 10, payload.Length);
        }
        return data;
    }
    private static void AddBuff(byte[] data, byte[] soure, int offset)
    {
        Array.Copy(soure, 0, data, offset, soure.Length);
    }
    /// <summary>
    /// Both GetBytes overloads return big-endian bytes, matching ReadInt and ReadUint16.
    /// </summary>
    public static byte[] GetBytes(int i)
    {
        byte[] bytes = BitConverter.GetBytes(i);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(bytes);
        }
        return bytes;
    }
    public static byte[] GetBytes(ushort i)
    {
        byte[] bytes = BitConverter.GetBytes(i);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(bytes);
        }
        return bytes;
    }

    internal static float GetTime(int p)
    {
        // Converts milliseconds to seconds, so 1500 gives 1.5.
        return p * 0.001f;
    }
}
