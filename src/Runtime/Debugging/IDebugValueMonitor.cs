/*
 * Declares a sink for named debug values that can be set, cleared by path or by owner, and
 * refreshed.
 */
using System;

namespace Fennelia.Debugging
{
    public interface IDebugValueMonitor
    {
        void SetValue<T>(string path, T value, object owner = null);
        void SetValue(string path, object objectValue, Type type, object owner = null);
        void ClearValue(string path);
        void ClearValues(object owner);

        void Refresh(bool force = false);
    }
}
