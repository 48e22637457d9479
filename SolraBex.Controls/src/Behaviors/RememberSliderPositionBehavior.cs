/*
 * Saves a slider's Value to an XML file when the slider is unloaded and puts it back when the
 * slider is loaded again. The file sits under the user's local application data folder, in a
 * subfolder for the entry assembly, and is named after ControlName. Loaded and Unloaded can fire
 * more than once in a control's life, so the value is saved and restored each time.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;

using EVVEREL.Serializers;

using Microsoft.Xaml.Behaviors;

namespace SolraBex.Controls.Behaviors
{
    [Description("Zapisuje i przywraca stan kontrolki slider (pozycję slidera)")]
    public class RememberSliderPositionBehavior : Behavior<Slider>
    {
        /// <summary>
        /// Sliders that share one ControlName share one file, so the last one unloaded decides what
        /// all of them restore.
        /// </summary>
        [Description("Nazwa slidera identyfikująca go w plikach trzymających stany kontrolek.")]
        public string ControlName
        {
            get { return (string)GetValue(ControlNameProperty); }
            set { SetValue(ControlNameProperty, value); }
        }

        public static readonly DependencyProperty ControlNameProperty =
            DependencyProperty.Register("ControlName", typeof(string), typeof(RememberSliderPositionBehavior));
        [DataContract(Name="SliderInfo", Namespace = "https://www.calnelia.com")]
        public class SliderInfo
        {
            /// <summary>
            /// The only value written to the settings file.
            /// </summary>
            [DataMember]
            public double Value { get; set; }
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Loaded += AssociatedObject_Loaded;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            var xmlFilePath = GetSettingsFilePath();

            var settingsLoader = new CXmlSettingsLoader(xmlFilePath);
            var info = settingsLoader.Load<SliderInfo>(() => null);
            // When nothing is stored, the slider keeps the value it got from XAML or its bindings.
            if (info == null)
            {
                return;
            }

            // WPF still coerces this value into the slider's current Minimum to Maximum range, so
            // a value saved under a wider range is clipped.
            AssociatedObject.Value = info.Value;
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            SliderInfo val = new SliderInfo()
            {
                Value = AssociatedObject.Value
            };

            var xmlFilePath = GetSettingsFilePath();

            CXmlSettingsLoader loader = new CXmlSettingsLoader(xmlFilePath);
            loader.Store(val);
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
            base.OnDetaching();
        }

        protected string GetSettingsFilePath()
        {
            var entryAss = Assembly.GetEntryAssembly();
            // Falls back to the executing assembly when there is no entry assembly, so the path
            // can still be built.
            var appName = (entryAss != null) ? entryAss.GetName().Name : Assembly.GetExecutingAssembly().GetName().Name;
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string path = Path.Combine(appData, @"CalneLia", appName, @"ControlsState");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return Path.Combine(path, ControlName + ".xml");
        }
    }
}
