using System;
using System.Collections;
using System.Collections.Generic;

namespace Melvenor.ScanApp.Ex
{
    /// <summary>
    /// ini段类
    /// </summary>
    public class IniStruct:IEnumerable
    {
        /// <summary>
        /// key-value值
        /// </summary>
        private SortedList<String, String> _keyValuePairs = null;
        /// <summary>
        /// 配置文件中的注释
        /// </summary>
        private List<string> _commentList;

        /// <summary>
        /// Sections start empty. Keys are kept sorted, and comments are held in a separate list.
        /// </summary>
        public IniStruct()
        {
            _keyValuePairs = new SortedList<String, String>();
            //默认的comment
            _commentList = new List<string>();
        }

        public String GetComment(string key)
        {
            if (_keyValuePairs.ContainsKey(key)) {
                int idx = _keyValuePairs.IndexOfKey(key);
                return _commentList[idx];
            }
            return "";
        }

        /// <summary>
        /// An out-of-range read gives an empty string, and a write past the end is ignored.
        /// </summary>
        public String this[int index]
        {
            get
            {
                if (_keyValuePairs.Count > index)
         {
                    return _keyValuePairs.Values[index];
                }
                return "";
            }
            set
            {
                if (_keyValuePairs.Count > index)
   {
                    _keyValuePairs[_keyValuePairs.Keys[index]] = value;
                }
            }
        }

        /// <summary>
        /// A missing key reads as an empty string, and setting a missing key does nothing; only Add
        /// creates keys.
        /// </summary>
        public String this[String key]
        {
            get
            {
                if (_keyValuePairs.ContainsKey(key))
                {
                    return _keyValuePairs[key];
                }
                return "";
            }
            set
            {
                if (_keyValuePairs.ContainsKey(key))
  {
                    _keyValuePairs[key] = value;
                }
            }
        }
        public string Section { get; set; }

        public void Add(String key, String value, String commont)
        {
            // The key goes in first, so a duplicate or null key throws before a comment is
            // inserted, and the comment goes in at the key's sorted index, so both lists keep the
            // same count and order.
            _keyValuePairs.Add(key, value);
            _commentList.Insert(_keyValuePairs.IndexOfKey(key), commont);
        }
        public override string ToString()
        {
            // A null Section formats as an empty string.
            return string.Format("{0}", Section);
        }

        /// <summary>
        /// 是否包含指定key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool ContainKey(String key)
        {
            return _keyValuePairs.ContainsKey(key);
        }
        public IEnumerator GetEnumerator()
        {
            // Yields KeyValuePair<string, string> items in sorted key order.
            return _keyValuePairs.GetEnumerator();
        }
    }
}
