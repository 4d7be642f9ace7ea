/*
 * Serializes an int, an int list and a string-to-int dictionary for LiteNetLib. Serialize writes
 * the int, then a count and each item, then a count and each key with its value. Deserialize must
 * read them back in exactly that order.
 */
using System;
using System.Collections.Generic;
using LiteNetLib.Utils;
using UnityEngine;

namespace NORSAREL.Networking
{
    public class INetSerializableExample : INetSerializable
    {
        public int Value;
        public List<int> ListValue = new List<int>();
        public Dictionary<string, int> DictValue = new Dictionary<string, int>();

        public void Serialize(NetDataWriter msg)
        {
            msg.Put(Value);

            msg.Put(ListValue.Count);
            foreach (var param in ListValue)
            {
                msg.Put(param);
            }
            
            msg.Put(DictValue.Count);
            foreach (var param in DictValue)
            {
                msg.Put(param.Key);
                msg.Put(param.Value);
            }
        }

        public void Deserialize(NetDataReader msg)
        {
            Value = msg.GetInt();

            // Clearing first lets a reused instance be refilled without keeping its old entries.
            ListValue.Clear();
            int count = msg.GetInt();
            for (int i = 0; i < count; i++)
            {
                ListValue.Add(msg.GetInt());
            }
            
            DictValue.Clear();
            count = msg.GetInt();
            for (int i = 0; i < count; i++)
            {
                // Dictionary.Add throws if the stream repeats a key.
                DictValue.Add(msg.GetString(), msg.GetInt());
            }
        }
    }
}
