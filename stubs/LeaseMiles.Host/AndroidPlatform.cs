// Stands in for the Android platform: the activity that starts the app, the renderers that show
// its pages, and the system that hands it taps, typing, links and dialog answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using LeaseMiles.Common.Constants;
using LeaseMiles.Common.Interfaces;
using LeaseMiles.Common.Model;
using LeaseMiles.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace LeaseMiles.Host
{
    public class AndroidPlatform
    {
        private readonly string dataFolder;
        private readonly DeviceSize size;
        private readonly TextWriter output;
        private readonly CloudSyncProvider cloud;
        private readonly Queue<object> dialogs = new Queue<object>();
        private App app;

        public AndroidPlatform(string dataFolder, string cloudFolder, DeviceSize size, TextWriter output)
        {
            Directory.CreateDirectory(dataFolder);
            this.dataFolder = dataFolder;
            this.size = size;
            this.output = output;
            cloud = new CloudSyncProvider(cloudFolder);
        }

        /// <summary>
        /// What MainActivity does: Forms set up, the platform's services registered, then the App
        /// loaded, started and its page shown.
        /// </summary>
        public void Start()
        {
            Device.PlatformServices = new AndroidPlatformServices(output);
            Device.Info = new AndroidDeviceInfo();
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResourcesProvider());
            DependencyService.RegisterSingleton<IDeserializer>(new PropertiesDeserializer(dataFolder));

            DependencyService.RegisterSingleton<IDeviceSize>(new DeviceSizeProvider(size));
            DependencyService.RegisterSingleton<IUserReview>(new UserReview(output));
            DependencyService.RegisterSingleton<IAppVersionProvider>(new AppVersionProvider());
            DependencyService.RegisterSingleton<ICloudSyncProvider>(cloud);
            DependencyService.RegisterSingleton<IDefaultsProvider<Lease>>(new DefaultsProvider(dataFolder));

            // On a device, Xamarin.Forms answers these signals by showing a native alert or action
            // sheet. In this stub each one is only queued, and the next input line is taken as the
            // user's choice.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => dialogs.Enqueue(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => dialogs.Enqueue(args));

            app = new App();
            app.ModalPushing += (sender, e) => ShownPage.SendDisappearing();
            app.ModalPushed += (sender, e) => Show(e.Modal);
            app.ModalPopped += (sender, e) =>
            {
                e.Modal.SendDisappearing();
                ShownPage.SendAppearing();
            };

            var navigationPage = (NavigationPage)app.MainPage;
            navigationPage.IsPlatformEnabled = true;
            app.SendStart();
            Show(navigationPage.CurrentPage);
            navigationPage.SendAppearing();
        }

        /// <summary>
        /// The top modal, else the navigation page.
        /// </summary>
        private Page ShownPage => app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;

        private Page Screen => ShownPage is NavigationPage navigation ? navigation.CurrentPage : ShownPage;

        private MilesTableView Table => Views(Screen).OfType<MilesTableView>().FirstOrDefault();

        /// <summary>
        /// A device's renderers create native views and lay the page out. Here the page is only
        /// marked platform-enabled and raised as appearing, so no size or layout is ever computed.
        /// </summary>
        private static void Show(Page page)
        {
            page.IsPlatformEnabled = true;
            page.SendAppearing();
        }

        /// <summary>
        /// Runs one line of input: the answer to the dialog shown, else a command. False on quit.
        /// </summary>
        public bool Execute(string line)
        {
            if (dialogs.Count > 0)
            {
                Answer(dialogs.Dequeue(), line);
                return true;
            }

            cloud.Poll();

            string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            string command = words.FirstOrDefault();
            string text = line.Trim().Split(' ', 2).Skip(1).FirstOrDefault();

            switch (command)
            {
                case "quit":
                    return false;
                case "press":
                    var cells = Table?.Root.SelectMany(x => x).SelectMany(Views) ?? Enumerable.Empty<Element>();
                    Views(Screen).Concat(cells).OfType<Button>().FirstOrDefault(x => x.Text == text)?.SendClicked();
                    break;
                case "link":
                    MessagingCenter.Send<object, string>(app, GlobalMessage.UrlReceived, text);
                    break;
                case "tap":
                case "image":
                case "type":
                    RowCommand(command, int.Parse(words[1]), int.Parse(words[2]), words.Length > 3 ? words[3] : string.Empty);
                    break;
            }

            return true;
        }

        private void RowCommand(string command, int section, int row, string text)
        {
            var table = Table;
            var cell = table.Root[section][row];
            var views = Views(cell).ToList();

            switch (command)
            {
                case "tap":
                    if (table.ClickableRows?.Any(x => x.Section == section && (x.Row == row || x.Row == -1)) != true)
                        return;

                    var button = views.OfType<Button>().FirstOrDefault();
                    if (button != null)
                        button.SendClicked();
                    else
                        table.RowClicked(section, row, views.OfType<Label>().FirstOrDefault()?.Text);
                    break;
                case "image":
                    views.OfType<ImageButton>().FirstOrDefault()?.SendClicked();
                    break;
                case "type":
                    var picker = views.OfType<DatePicker>().FirstOrDefault();
                    if (picker != null)
                    {
                        // On a device a DatePicker opens a calendar dialog. Here the date is set
                        // straight from typed yyyy-MM-dd text, and a different format throws.
                        picker.Date = DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        return;
                    }

                    var entry = views.OfType<Entry>().FirstOrDefault();
                    if (entry == null)
                        return;

                    entry.Text = text;
                    entry.SendCompleted();
                    (entry as MilesEntry)?.EditTextFinished(text);
                    break;
            }
        }

        private static void Answer(object dialog, string line)
        {
            if (dialog is AlertArguments alert)
                alert.SetResult(alert.Accept != null && line == alert.Accept);
            else if (dialog is ActionSheetArguments sheet)
                sheet.SetResult(sheet.Buttons.Contains(line) || line == sheet.Destruction ? line : sheet.Cancel);
        }

        /// <summary>
        /// The end of input answers every dialog still shown with its cancel.
        /// </summary>
        public void CancelDialogs()
        {
            while (dialogs.Count > 0)
                Answer(dialogs.Dequeue(), null);
        }

        /// <summary>
        /// Prints the page shown: its title and buttons, then each row of its table, then the
        /// dialog waiting for an answer, if any.
        /// </summary>
        public void Print()
        {
            output.WriteLine("== " + string.Join(" | ", Views(Screen).Select(Describe).Where(x => x != null)));

            var table = Table;
            for (int section = 0; table != null && section < table.Root.Count; section++)
            {
                output.WriteLine($"{section} {table.Root[section].Title}");
                for (int row = 0; row < table.Root[section].Count; row++)
                {
                    var texts = Views(table.Root[section][row]).Select(Describe).Where(x => x != null);
                    output.WriteLine($"  {section}.{row} " + string.Join(" | ", texts));
                }
            }

            if (dialogs.Count > 0 && dialogs.Peek() is AlertArguments alert)
                output.WriteLine($"! {alert.Title}: {alert.Message} " + Choices(alert.Accept, alert.Cancel));
            else if (dialogs.Count > 0 && dialogs.Peek() is ActionSheetArguments sheet)
                output.WriteLine($"! {sheet.Title}: " + Choices(sheet.Buttons.Append(sheet.Destruction).Append(sheet.Cancel).ToArray()));

            output.WriteLine();
        }

        private static string Choices(params string[] choices) => string.Join(" ", choices.Where(x => x != null).Select(x => $"[{x}]"));

        private static string Describe(Element element)
        {
            switch (element)
            {
                case Label label when !string.IsNullOrEmpty(label.Text):
                    string bold = label.FontAttributes.HasFlag(FontAttributes.Bold) ? "*" : string.Empty;
                    return bold + label.Text + bold + (label.TextColor == Color.Default ? string.Empty : $" ({ColorName(label.TextColor)})");
                case Button button:
                    return $"[{button.Text}]";
                case Entry entry:
                    return string.IsNullOrEmpty(entry.Text) ? $"<{entry.Placeholder}>" : $"<{entry.Text}>";
                case DatePicker picker:
                    return $"<{picker.Date:yyyy-MM-dd}>";
                case Image image when image.Source != null:
                    return "(image)";
                case ImageButton imageButton when imageButton.Source != null:
                    return "(image)";
                default:
                    return null;
            }
        }

        private static string ColorName(Color color) =>
            typeof(Color).GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(x => x.FieldType == typeof(Color) && (Color)x.GetValue(null) == color)?.Name ?? color.ToHex();

        /// <summary>
        /// The visible views of a page or cell, in order, without descending into a table.
        /// </summary>
        private static IEnumerable<Element> Views(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;

            yield return element;

            IEnumerable<Element> children =
                element is ContentPage page ? new Element[] { page.Content } :
                element is ViewCell cell ? new Element[] { cell.View } :
                element is ILayoutController layout ? layout.Children :
                Enumerable.Empty<Element>();

            foreach (var descendant in children.Where(x => x != null).SelectMany(Views))
                yield return descendant;
        }
    }
}
