/*
 * Plain rectangle of four int edges, laid out sequentially so field order matches declaration
 * order when marshalled.
 */
using System;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using DalneTec.SST.Common;
using DalneTec.SST.Common.Settings;

namespace DalneTec.SST.PresentationLayer
{
    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct MONITORRECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public MONITORRECT(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
