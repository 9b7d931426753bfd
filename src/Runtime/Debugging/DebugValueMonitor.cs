/*
 * Keeps a list of named debug values and logs them all as one text when any of them changed. The
 * first SetValue for a path appends it, and later calls overwrite that entry in place. The generic
 * SetValue packs types that PrimitiveUtility can map into a PackedPrimitive, which it then
 * compares with PrimitiveUtility.Equals; other values are stored as objects. Changed values,
 * clears and new paths raise a flag that Refresh reads and resets, writing one "path: value" line
 * per entry, in insertion order, through Debug.Log.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Scripting;

namespace Fennelia.Debugging
{
    public class DebugValueMonitor : IDebugValueMonitor
    {
        #region Constructor

        [Preserve] public DebugValueMonitor() { }
        #endregion

        #region IDebugValueMonitor

        public void SetValue<T>(string path, T value, object owner = null)
        {
            // Types that PrimitiveUtility cannot map go to the object overload, boxed and passed
            // with typeof(T).
            if (!PrimitiveUtility.PrimitiveTypeFromType(typeof(T), out PrimitiveType primitiveType))
            {
                SetValue(path, value, typeof(T), owner);
                return;
            }

            PackedPrimitive primitive = PrimitiveUtility.Create(ref value);
            int index                 = FetchIndexOrCreate(path);
            DebugValue old            = _values[index];

            // Counts as a change unless the old entry is packed with the same primitive type and
            // equal contents; a fresh entry is unpacked by default, so its first set always
            // counts.
            _changed       |= !(old.isPacked && old.primitiveType == primitiveType && PrimitiveUtility.Equals(old.primitive, primitive, primitiveType));
            _values[index] = new DebugValue { owner = owner, isPacked = true, primitiveType = primitiveType, primitive = primitive };
        }

        public void SetValue(string path, object objectValue, Type type, object owner = null)
        {
            int index      = FetchIndexOrCreate(path);
            DebugValue old = _values[index];

            // Equals compares by value, so a new box holding the same 2.5 is no change, while
            // replacing a packed value always is.
            _changed       |= old.isPacked || !Equals(old.objectValue, objectValue);
            _values[index] = new DebugValue { owner = owner, objectValue = objectValue };
        }

        public void ClearValue(string path)
        {
            int index = _paths.IndexOf(path);
            // An unknown path is ignored and does not mark a change.
            if (index == -1) return;

            RemoveAt(index);
        }

        public void ClearValues(object owner)
        {
            // Walks backwards so a removal doesn't shift entries not yet visited; a null owner
            // matches every value set without one.
            for (int i = _values.Count - 1; i >= 0; i--)
            {
                if (Equals(_values[i].owner, owner))
                    RemoveAt(i);
            }
        }

        public void Refresh(bool force = false)
        {
            // Force logs even when nothing changed, and with no entries it logs an empty text.
            if (!_changed && !force) return;

            _changed = false;
            _stringBuilder.Clear();

            for (int i = 0, c = _values.Count; i < c; i++)
            {
                DebugValue value = _values[i];

                if (i > 0) _stringBuilder.Append('\n');
                _stringBuilder.Append(_paths[i]).Append(": ");

                if (value.isPacked)
                    PrimitiveUtility.AppendToStringBuilder(value.primitive, value.primitiveType, _stringBuilder);
                else
                    _stringBuilder.Append(value.objectValue);
            }

            Debug.Log(_stringBuilder.ToString());
        }
        #endregion

        #region Fields

        private bool _changed;

        /// <summary>
        /// _paths[i] names _values[i]; every add or remove touches both lists.
        /// </summary>
        private readonly List<string>     _paths         = new();
        private readonly List<DebugValue> _values        = new();
        private readonly StringBuilder    _stringBuilder = new();
        #endregion

        #region Structs & Enums

        private struct DebugValue
        {
            public object          owner;
            public bool            isPacked;
            public PrimitiveType   primitiveType;
            public PackedPrimitive primitive;
            public object          objectValue;
        }
        #endregion

        #region Private

        private int FetchIndexOrCreate(string path)
        {
            int index = _paths.IndexOf(path);

            if (index == -1)
            {
                index = _paths.Count;
                _paths.Add(path);
                _values.Add(new DebugValue());
                _changed = true;
            }

            return index;
        }

        private void RemoveAt(int index)
        {
            _paths.RemoveAt(index);
            _values.RemoveAt(index);
            _changed = true;
        }
        #endregion
    }
}
