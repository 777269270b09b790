// Stand-in for the host application's add-in framework: output sizes, and the host's Windows
// helpers, which find and do nothing here so that an add-in's code goes on under any platform.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Linq;

namespace SplitMediaLabs.Xsplit.AddinFramework.Classes
{
    public class Resolution : IComparable<Resolution>
    {
        public Resolution(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>The aspect ratio given with the size, such as "4:3", or null.</summary>
        public string AspectRatio { get; set; }

        public string LongDesc
        {
            get { return Width + " x " + Height + " (" + (AspectRatio ?? GetComputedAspectRatio()) + ")"; }
        }

        public string GetComputedAspectRatio()
        {
            int a = Width, b = Height;
            while (b != 0)
            {
                int rest = a % b;
                a = b;
                b = rest;
            }
            return Width / a + ":" + Height / a;
        }

        /// <summary>Smaller pictures first.</summary>
        public int CompareTo(Resolution other)
        {
            return ((long)Width * Height).CompareTo((long)other.Width * other.Height);
        }
    }

    public class ResolutionList : List<Resolution>
    {
        public ResolutionList Clone()
        {
            var list = new ResolutionList();
            list.AddRange(this);
            return list;
        }

        /// <summary>Adds the sizes of resolution elements: &lt;resolution width="640" height="480" aspectRatio="4:3" /&gt;.</summary>
        public void FromXml(string xml)
        {
            foreach (XElement element in XElement.Parse("<list>" + xml + "</list>").Elements("resolution"))
                Add(new Resolution((int)element.Attribute("width"), (int)element.Attribute("height")) { AspectRatio = (string)element.Attribute("aspectRatio") });
        }
    }

    public static class WinApi
    {
        public static readonly IntPtr HWND_TOP = IntPtr.Zero;

        public static bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags)
        {
            return true;
        }

        public static bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            return true;
        }
    }

    public class EnumWindows
    {
        public List<WindowItem> Items { get; } = new List<WindowItem>();

        /// <summary>Lists the child windows of parent; none are found here.</summary>
        public void GetWindows(IntPtr parent)
        {
            Items.Clear();
        }
    }

    public class WindowItem
    {
        public string Text { get; set; }
        public IntPtr Handle { get; set; }
        public Size Size { get; set; }
        public Rectangle Rect { get; set; }
    }

    public static class Gdi
    {
        /// <summary>A picture of the screen in rect; none is taken here.</summary>
        public static Image GetScreenshot(Rectangle rect, bool cursorless)
        {
            return null;
        }
    }

    public static class StaticClass
    {
        /// <summary>True on host versions whose main menu is laid out anew; not this one.</summary>
        public static bool RestructureMainMenuForXbc5003
        {
            get { return false; }
        }
    }
}
