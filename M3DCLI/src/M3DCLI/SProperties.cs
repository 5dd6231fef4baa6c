/*
 * Stores string key-value properties in one dictionary and offers upsert, edit-only, remove,
 * lookup and content comparison on it. Keys use the default case-sensitive ordinal string
 * comparison.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SyriNex;

using std;

namespace M3DCLI
{
    public class SProperties : IDisposable
    {
        public SProperties()
        {
            mProperties = new Dictionary<string, string>();
        }

        private void DestroyProperties()
        {
            IDisposable disposable = mProperties as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }

        public void AddProperty(string key, string value)
        {
            // Upsert: an existing key gets the new value, otherwise the pair is added, so a
            // duplicate key never throws; a null key still throws ArgumentNullException.
            if (mProperties.ContainsKey(key))
                mProperties[key] = value;
            else
                mProperties.Add(key, value);
        }

        public void EditProperty(string key, string newvalue)
        {
            // Unlike AddProperty, a missing key is ignored, so this never adds an entry.
            if (mProperties.ContainsKey(key))
                mProperties[key] = newvalue;
        }

        public void removeProperty(string key)
        {
            // Removing an absent key does nothing.
            mProperties.Remove(key);
        }

        public void clear()
        {
            mProperties.Clear();
        }


        public string getProperty(string key)
        {
            // Returns null for a missing key, which cannot be told apart from a stored null value.
            if (mProperties.ContainsKey(key))
            {
                return mProperties[key];
            }
            return null;

        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool isEmpty()
        {
            // A null dictionary also counts as empty.
            if (mProperties != null)
            {
                return (mProperties.Count == 0 ? 1 : 0) != 0;
            }
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Equals(SProperties other)
        {
            // Comparison ignores order: equal counts plus every key of this set being present in
            // other with an equal value means both hold the same pairs, so {a:1,b:2} equals
            // {b:2,a:1}. other must not be null, and this overload does not override object.Equals.
            if (mProperties.Count != other.mProperties.Count)
                return false;
            foreach (string propertyName in mProperties.Keys)
            {
                if (!other.mProperties.ContainsKey(propertyName))
                    return false;
                if (mProperties[propertyName] != other.mProperties[propertyName])
                    return false;
            }
            return true;


        }


        public Dictionary<string, string> GetAllProperties()
        {
            // Returns the live dictionary, so edits made by the caller change this object.
            return mProperties;
        }



        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DestroyProperties();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        Dictionary<string, string> mProperties;
    }
}
