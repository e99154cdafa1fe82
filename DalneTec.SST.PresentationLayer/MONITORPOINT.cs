/*
 * Serializable value type holding integer X and Y coordinates, set together by its constructor.
 */
using System;
using DalneTec.SST.Common;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Windows;

namespace DalneTec.SST.PresentationLayer
{
    [Serializable]
    public struct MONITORPOINT
    {
        public int X;
        public int Y;
        /// <summary>
        /// Without this constructor, a default instance has both coordinates zero.
        /// </summary>
        public MONITORPOINT(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
