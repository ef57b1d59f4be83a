using System;
using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Velnolor.DesktopOrdbog.AppBar;

namespace Velnolor.DesktopOrdbog.Properties
{
    /// <summary>
    /// The user's window places and choices, saved per user, and the site the program shows.
    /// </summary>
    [CompilerGenerated]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings) Synchronized(new Settings());

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("100")]
        public double Left
        {
            get => (double) this["Left"];
            set => this["Left"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("100")]
        public double Top
        {
            get => (double) this["Top"];
            set => this["Top"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("400")]
        public double Width
        {
            get => (double) this["Width"];
            set => this["Width"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("400")]
        public double BrowserWidth
        {
            get => (double) this["BrowserWidth"];
            set => this["BrowserWidth"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("600")]
        public double BrowserHeight
        {
            get => (double) this["BrowserHeight"];
            set => this["BrowserHeight"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("None")]
        public AppBarEdge Edge
        {
            get => (AppBarEdge) this["Edge"];
            set => this["Edge"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool TopMost
        {
            get => (bool) this["TopMost"];
            set => this["TopMost"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool TopMostResult
        {
            get => (bool) this["TopMostResult"];
            set => this["TopMostResult"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool HideInactive
        {
            get => (bool) this["HideInactive"];
            set => this["HideInactive"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool HideInactiveResult
        {
            get => (bool) this["HideInactiveResult"];
            set => this["HideInactiveResult"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool SnapToEdges
        {
            get => (bool) this["SnapToEdges"];
            set => this["SnapToEdges"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool AllowDevTools
        {
            get => (bool) this["AllowDevTools"];
            set => this["AllowDevTools"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("4")]
        public int MinimizedPixels
        {
            get => (int) this["MinimizedPixels"];
            set => this["MinimizedPixels"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("00:00:02")]
        public TimeSpan HideDelay
        {
            get => (TimeSpan) this["HideDelay"];
            set => this["HideDelay"] = value;
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("https://ordbog.velnolor.dk/")]
        public string SiteUrl => (string) this["SiteUrl"];
    }
}
