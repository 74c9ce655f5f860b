/*
 * Keeps subscription values as string lists by key; a single value becomes a one-element list and
 * null marks a key with no value. The copy constructor builds a new dictionary from another
 * instance's pairs, sharing their list objects.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dazzle.Model
{
    public interface ISubscriptionData
    {
        IEnumerable<KeyValuePair<string, IEnumerable<string>>> Items { get; }
    }

    /// <remarks>
    /// Copied from EE
    /// </remarks>
    public class SubscriptionData : ISubscriptionData
    {
        private readonly Dictionary<string, IEnumerable<string>> dictionary;

        public SubscriptionData()
        {
            this.dictionary = new Dictionary<string, IEnumerable<string>>();
        }

        public SubscriptionData(ISubscriptionData otherData)
        {
            // Duplicate keys in the source make ToDictionary throw.
            this.dictionary = otherData.Items.ToDictionary(x => x.Key, x => x.Value);
        }

        public string GetValue(string key)
        {
            // A key that is missing or holds null yields null; for a list, only its first element
            // is returned, or null if the list is empty.
            if (dictionary.ContainsKey(key) && dictionary[key] != null)
            {
                return dictionary[key].FirstOrDefault();
            }

            return null;
        }

        public void SetValue(string key, string value)
        {
            if (value != null)
            {
                dictionary[key] = new string[] { value };
            }
            else
            {
                dictionary[key] = null;
            }
        }

        public IEnumerable<string> GetList(string key)
        {
            if (dictionary.ContainsKey(key))
            {
                return dictionary[key];
            }

            return null;
        }

        public void SetList(string key, IEnumerable<string> value)
        {
            if (value != null)
            {
                // ToArray snapshots the sequence, so later changes to the caller's collection
                // don't show here.
                dictionary[key] = value.ToArray();
            }
            else
            {
                dictionary[key] = null;
            }
        }

        public IEnumerable<KeyValuePair<string, IEnumerable<string>>> Items => dictionary;
    }
}
