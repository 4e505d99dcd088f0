using System;

namespace PFListObjects
{
    /// <summary>
    /// A simple structure to hold a Key and Value generically.
    /// </summary>
    [Serializable()]
    public struct pfKeyValuePair<K, V>
    {
        /// <summary>
        /// Public mutable fields; being a struct, each copy changes independently.
        /// </summary>
        public K Key;
        public V Value;

        public pfKeyValuePair(K pKey, V pValue)
        {
            Key = pKey;
            Value = pValue;
        }
    }
}
