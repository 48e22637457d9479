/*
 * Saves a window's position, size and state to an XML file when the window closes, and reapplies
 * them when it next loads. The file path is built from the local application data folder, the
 * entry assembly's name and WindowName, so each named window keeps its own file. Values from the
 * file replace those set in XAML. When nothing is stored, the window keeps its XAML layout.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows;

using EVVEREL.Serializers;

using Microsoft.Xaml.Behaviors;

namespace SolraBex.Controls.Behaviors
{
    [Description("Zapisuje i przywraca stan oraz pozycję okna.")]
    public class RememberWindowPositionBehavior : Behavior<Window>
    {
        /// <summary>
        /// Windows that share one WindowName read and write the same file, so the last one closed
        /// wins.
        /// </summary>
        [Description("Nazwa okna identyfikująca je w plikach trzymających rozmiary okien.")]
        public string WindowName
        {
            get { return (string)GetValue(WindowNameProperty); }
            set { SetValue(WindowNameProperty, value); }
        }

        public static readonly DependencyProperty WindowNameProperty =
            DependencyProperty.Register("WindowName", typeof(string), typeof(RememberWindowPositionBehavior));

        [DataContract(Name = "WindowStateInfo", Namespace = "https://www.calnelia.com")]
        public class WindowStateInfo
        {
            [DataMember]
            public double Left { get; set; }
            [DataMember]
            public double Top { get; set; }
            [DataMember]
            public double Width { get; set; }
            [DataMember]
            public double Height { get; set; }
            [DataMember]
            public WindowState WindowState { get; set; }
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Loaded += AssociatedObject_Loaded;
            AssociatedObject.Closing += AssociatedObject_Closing;
        }

        protected string GetSettingsFilePath()
        {
            var entryAss = Assembly.GetEntryAssembly();
            var appName = (entryAss != null) ? entryAss.GetName().Name : Assembly.GetExecutingAssembly().GetName().Name;
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Uses a WindowState subfolder, separate from the slider behaviour's ControlsState
            // folder, so a window and a slider with the same name do not collide.
            string path = Path.Combine(appData, @"CalneLia", appName, @"WindowState");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return Path.Combine(path, WindowName + ".xml");
        }

        protected override void OnDetaching()
        {
            // Removing the handlers stops both loading and saving, so a window detached before it
            // closes writes nothing.
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            AssociatedObject.Closing -= AssociatedObject_Closing;
            base.OnDetaching();
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            var xmlFilePath = GetSettingsFilePath();

            var settingsLoader = new CXmlSettingsLoader(xmlFilePath);
            var info = settingsLoader.Load<WindowStateInfo>(() => null);
            if(info == null)
            {
                return;
            }

            // A stored Maximized state reopens the window maximized. Minimized never arrives here,
            // because closing stores it as Normal.
            AssociatedObject.WindowState = info.WindowState;
            AssociatedObject.Left = info.Left;
            AssociatedObject.Top = info.Top;
            AssociatedObject.Width = info.Width;
            AssociatedObject.Height = info.Height;
        }

        /// <summary>
        /// e.Cancel is not read, so the state is written on every close attempt, including one that
        /// another handler later cancels.
        /// </summary>
        private void AssociatedObject_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Width and Height are the declared values, not the actual rendered size. A minimized
            // window is stored as a normal one, so it does not reopen minimized.
            WindowStateInfo val = new WindowStateInfo()
            {
                Left = AssociatedObject.Left,
                Top = AssociatedObject.Top,
                Width = AssociatedObject.Width,
                Height = AssociatedObject.Height,
                WindowState = AssociatedObject.WindowState == WindowState.Minimized ? WindowState.Normal : AssociatedObject.WindowState
            };

            var xmlFilePath = GetSettingsFilePath();

            CXmlSettingsLoader loader = new CXmlSettingsLoader(xmlFilePath);
            loader.Store(val);
        }
    }
}
