/*
 * Defines the contract for a shape: identity and name, key-based properties, visibility, color and
 * alpha with restore operations, selection state, children, and its SVL path and id.
 */
using System.Diagnostics.CodeAnalysis;

using System.Security.Permissions;
using SyriNex;
using System.Collections;
using System.Runtime.InteropServices;

namespace M3DCLI
{
    public interface SShape
    {

        ulong GetID();
        string GetName();
        void SetName(string name);
        string GetPropertyByKey(string key);

        [return: MarshalAs(UnmanagedType.U1)]
        bool Visible();

        void SetVisible([MarshalAs(UnmanagedType.U1)]bool visible);
        SyriNex.Color GetColor();

        void SetColor(SyriNex.Color color);

        void SetAlpha(float alpha);

        void ResetAlpha();

        void RestoreColor();
        void RestoreAlpha();

        void Restore();

        void SetSelected([MarshalAs(UnmanagedType.U1)]bool selected);

        [return: MarshalAs(UnmanagedType.U1)]
        bool IsSelected();

        [return: MarshalAs(UnmanagedType.U1)]
        bool Clear();

        /// <summary>
        /// Children come back as an untyped ArrayList, so callers must cast each element.
        /// </summary>
        ArrayList GetChildren();

        string GetSVLPath();

        int GetSVLId();

    }
}
