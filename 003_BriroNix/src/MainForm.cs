/*
 * Main window that ties the designer's controls to a module selector and a configurator. The
 * constructor builds the selector and configurator first, because InitializeUI already calls
 * OnSelectedOptionPropagated and reads the selector's device controller; modules load after that,
 * and saved state loads last. Commands run on the BackgroundWorker, with controls disabled before
 * the run and re-enabled when it completes. Calls that may come from other threads use the same
 * pattern: act directly on the UI thread once the handle exists, otherwise repost through
 * BeginInvoke. Messages go to a bound list and to per-session log files, and the selected module
 * is saved as JSON on close.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Belvovex.Devices.Common;
using Es.IO.Usb;
using Es.Common;
using Es.Common.Forms;
using Es.Common.Json;
using Es.Common.Selectors;

namespace BriroNix
{
	public partial class MainForm : Form, MonitorFactory, ApplicationUI, StatusReporter, LoggingService, IApplication, IRunCommand
	{
		private static readonly DateTime StartupTime = DateTime.Now;

		/// <summary>
		/// Built from the pattern dd.MM.yyyy HH:mm:ss, then dots and colons become '-' and the
		/// space becomes '_', giving dd-MM-yyyy_HH-mm-ss; colons are not allowed in Windows file
		/// names.
		/// </summary>
		private static readonly string StartupTimePath = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture).Replace('.', '-').Replace(' ', '_').Replace(':', '-');

		private static readonly string DevicesDirectory = Path.Combine(System.Windows.Forms.Application.StartupPath, "Devices");

		private static readonly string AutosaveDirectory = Path.Combine(System.Windows.Forms.Application.StartupPath, "Autosave");

		/// <summary>
		/// ChangeExtension replaces only the last extension, so "BriroNix.exe" becomes
		/// "BriroNix.state.json" inside the Autosave folder.
		/// </summary>
		private static readonly string StateFile = Path.Combine(
			AutosaveDirectory,
			Path.GetFileName(Path.ChangeExtension(System.Windows.Forms.Application.ExecutablePath, ".state.json")));

		private static readonly string LogDirectory = Path.Combine(System.Windows.Forms.Application.StartupPath, "Logs");

		/// <summary>
		/// Both log files share the session timestamp prefix, so a session's message log and
		/// exception log sort together.
		/// </summary>
		private static readonly string LogFileName = Path.Combine(LogDirectory, StartupTimePath + ".log");

		private static readonly string ExceptionsLogFileName = Path.Combine(LogDirectory, StartupTimePath + ".exceptions.log");

		/// <summary>
		/// Data source of logListBox; only ItemAdded changes trigger the auto-scroll.
		/// </summary>
		private readonly BindingList<string> log = new BindingList<string>();

		/// <summary>
		/// Filled from the Devices folder in InitializeModules and disposed on closing.
		/// </summary>
		private IModule[] modules;

		private ModuleSelector root;
		private Configurator configurator;

		/// <summary>
		/// Set by Run before BeforeCommand reads UserStopsCommand, and checked by
		/// StopCurrentCommand when the form closes.
		/// </summary>
		private ApplicationCommand currentCommand;

		private readonly DragDropEverywhere dragDrop;
		private readonly FileDrop fileDrop;

		public string AutosavePath { get { return AutosaveDirectory; } }

		public bool DeviceIdentified { get; private set; }

		/// <summary>
		/// Both events start with an empty handler, so they can be raised without a null check.
		/// </summary>
		public event EventHandler CommandStarted = (s, e) => { };

		public event EventHandler CommandStopped = (s, e) => { };

		/// <summary>
		/// Only the selected module's display name is persisted. On set, a null state or a name
		/// matching no option leaves the current selection unchanged.
		/// </summary>
		private State State
		{
			get
			{
				return new State
				{
					SelectedModule = root.SelectedOption.DisplayName
				};
			}
			set
			{
				if (value == null)
					return;

				var module = root.Options.FirstOrDefault(x => x.DisplayName == value.SelectedModule);
				if (module != null)
					root.SelectedOption = module;
			}
		}

		public MainForm()
		{
			root = new ModuleSelector(this);
			// Both selector events lead to the same refresh of configurator, panels and diagram.
			root.SelectedOptionChanged += (s, e) => OnSelectedOptionPropagated();
			root.SelectedOptionPropagated += (s, e) => OnSelectedOptionPropagated();
			configurator = new Configurator { StatusReporter = this, UI = this, MonitorFactory = this };

			// Device notifications arrive as window messages, which WndProc forwards to Hid.
			Hid.RegisterDeviceNotification(this);

			MouseWheelRedirector.Attach(this);

			dragDrop = new DragDropEverywhere(this);
			fileDrop = new FileDrop(".json");
			// Drag-enter is checked by the ".json" FileDrop, and a drop opens the file it
			// accepted.
			dragDrop.DragEnter += (s, e) => fileDrop.OnDragEnter(e);
			dragDrop.DragDrop += (s, e) => OpenFile(fileDrop.FileName);

			InitializeUI();
			InitializeModules();
			LoadState();
		}

		public void InitializeUI()
		{
			// Must run first, since every handler below attaches to controls it creates.
			InitializeComponent();

			// DoWork runs off the UI thread, so configurator callbacks into this form go through
			// the BeginInvoke-guarded methods. RunWorkerCompleted returns to the thread that
			// started the worker.
			worker.DoWork += (s, e) => configurator.Run(e.Argument as ApplicationCommand);
			worker.RunWorkerCompleted += (s, e) => AfterCommand();

			timer.Tick += (s, e) => UpdateDiagram();

			modePanel.SelectedModeChanged += (s, e) => OnModeChanged();

			commandPanel.CommandTriggered += (s, e) => Run(e.Command);

			saveFileMenuItem.Click += (s, e) => ShowSaveFileDialog();
			openFileMenuItem.Click += (s, e) => fileDialogPair.ShowOpenFileDialog();
			closeMenuItem.Click += (s, e) => Close();

			toggleLogMenuItem.Click += (s, e) => ToggleLogVisibility();
			aboutMenuItem.Click += (s, e) => EsApplication.ShowAboutBox();

			statusStrip.DoubleClick += (s, e) => ToggleLogVisibility();
			statusLabel.DoubleClick += (s, e) => ToggleLogVisibility();

			fileDialogPair.DialogShowing += FileDialogShowing;
			fileDialogPair.OpenFileOk += OpenFileOk;
			fileDialogPair.SaveFileOk += SaveFileOk;

			logListBox.DataSource = log;
			log.ListChanged += (s, e) => { if (e.ListChangedType == ListChangedType.ItemAdded) OnLogEntryAdded(); };

			connectionPanel.DefaultActionExpected += (s, e) => IdentifyDevice();
			connectionPanel.SetRootSelector(root);

			// Syncs configurator and panels with the initial selection before modules are loaded.
			OnSelectedOptionPropagated();

			Notifier.Set(statusLabel);
			MouseWheelRedirector.RedirectTo = MouseWheelReceiver.TrackBar;

			toggleConnectionPanelButton.Click += (s, e) => ToggleConnectionPanel();
		}

		private void InitializeModules()
		{
			var loader = new ModuleLoader
			{
				LoggingService = this
			};

			// Ensures the Autosave folder exists, so SaveState can create StateFile later; failure
			// is ignored.
			CreateDirectory(AutosaveDirectory);
			modules = loader.LoadDirectory(DevicesDirectory);

			root.Initialize(modules);
		}

		/// <summary>
		/// A missing file or invalid JSON is swallowed, and the default selection stays.
		/// </summary>
		private void LoadState()
		{
			var serializer = new JsonSerializer();
			try
			{
				using (var reader = File.OpenText(StateFile))
					State = serializer.Deserialize<State>(reader);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Invoke blocks until the progress bar holds the monitor, so it is attached before the
		/// monitor is returned; SetControls clears it again around each command.
		/// </summary>
		public Monitor CreateMonitor()
		{
			var monitor = new Monitor();
			monitor.Exception += (s, e) => LogException(e.Exception);
			monitor.Message += (s, e) => Report(e.Message);

			Invoke(new Action(() => progressBar.Monitor = monitor));

			return monitor;
		}

		public void Reset()
		{
			if (IsHandleCreated && !InvokeRequired)
				configPanel.ResetView();
			else
				BeginInvoke(new Action(Reset));
		}

		/// <summary>
		/// DeviceIdentified is set before any marshalling, so readers see the new value at once,
		/// even while the UI update is still queued.
		/// </summary>
		public void SetDescription(DeviceDescription description)
		{
			DeviceIdentified = description != null;

			if (IsHandleCreated && !InvokeRequired)
			{
				connectionPanel.SetDescription(description);
				commandPanel.DeviceIdentified = DeviceIdentified;
			}
			else
				BeginInvoke(new Action<DeviceDescription>(SetDescription), description);
		}

		public void UpdateConnection()
		{
			if (IsHandleCreated && !InvokeRequired)
				connectionPanel.UpdateDeviceSelectorPanel();
			else
				BeginInvoke(new Action(UpdateConnection));
		}

		public void Invoke(Action action)
		{
			base.Invoke(action);
		}

		public void ReportAction(string message)
		{
			SetPermanentStatusText(message);
			Report(message);
		}

		/// <summary>
		/// A null or empty message drops the whole report, including the exception log. For a
		/// ConfigurationException the text becomes, for example, "Write failed" + " (timeout)" =
		/// "Write failed (timeout)".
		/// </summary>
		public void ReportError(string message, Exception exception)
		{
			if (string.IsNullOrEmpty(message))
				return;

			if (exception is ConfigurationException)
				message += string.Format(" ({0})", exception.Message);

			Notify(message);
			Report(message);
			LogException(exception);
		}

		public void ReportSuccess(string message)
		{
			SetStatusText(message);
			Report(message);
		}

		/// <summary>
		/// Reports made before the handle exists are discarded. The timestamp (HH:mm:ss.fff) is
		/// added on the UI thread, so it records when the message was processed, not when it was
		/// raised.
		/// </summary>
		public void Report(string message)
		{
			if (!IsHandleCreated)
				return;

			if (!InvokeRequired)
			{
				message = DateTime.Now.ToString("HH:mm:ss.fff ") + message;
				Log(message);
			}
			else
				BeginInvoke(new Action<string>(Report), message);
		}

		/// <summary>
		/// Adds directly to the bound list without a thread check; Report performs the marshalling
		/// first.
		/// </summary>
		public void Log(string message)
		{
			log.Add(message);
			LogToFile(message);
		}

		/// <summary>
		/// Each entry is a timestamp line, the exception's full text and a blank line; I/O errors
		/// are swallowed.
		/// </summary>
		public void LogException(Exception e)
		{
			if (!CreateDirectory(LogDirectory))
				return;

			try
			{
				using (var writer = File.AppendText(ExceptionsLogFileName))
				{
					writer.WriteLine(DateTime.Now);
					writer.WriteLine(e);
					writer.WriteLine();
				}
			}
			catch
			{
			}
		}

		private void LogToFile(string message)
		{
			if (!CreateDirectory(LogDirectory))
				return;

			try
			{
				using (var writer = File.AppendText(LogFileName))
					writer.WriteLine(message);
			}
			catch
			{
			}
		}

		private void OnLogEntryAdded()
		{
			if (!IsHandleCreated)
				return;

			if (!InvokeRequired)
				logListBox.ScrollToBottom();
			else
				BeginInvoke(new Action(OnLogEntryAdded));
		}

		/// <summary>
		/// Returns whether the folder exists afterwards, so callers skip writing when it cannot be
		/// created; a folder that already exists counts as success.
		/// </summary>
		private static bool CreateDirectory(string directory)
		{
			try
			{
				Directory.CreateDirectory(directory);
			}
			catch
			{
			}

			return Directory.Exists(directory);
		}

		private void ToggleLogVisibility()
		{
			// True when the log was hidden, that is, when it is about to be shown.
			var visible = splitContainer.Panel2Collapsed;
			splitContainer.Panel2Collapsed = !visible;
			toggleLogMenuItem.Checked = visible;

			if (visible)
				logListBox.ScrollToBottom();
		}

		/// <summary>
		/// Hides the progress bar and clears the status before Notifier shows the message on
		/// statusLabel, the target set in InitializeUI.
		/// </summary>
		public void Notify(string message)
		{
			if (!IsHandleCreated)
				return;

			if (!InvokeRequired)
			{
				progressBar.Visible = false;
				SetStatusText(string.Empty);

				Notifier.Show(message);
			}
			else
				BeginInvoke(new Action<string>(Notify), message);
		}

		public void SetPermanentStatusText(string message)
		{
			SetStatusText(message, true);
		}

		public void SetStatusText(string message)
		{
			SetStatusText(message, false);
		}

		public void SetStatusText(string message, bool permanent)
		{
			if (IsHandleCreated && !InvokeRequired)
			{
				statusLabel.Text = message;
				statusLabel.Permanent = permanent;
			}
			else
				BeginInvoke(new Action<string, bool>(SetStatusText), message, permanent);
		}

		public void ToggleConnectionPanel()
		{
			connectionPanel.Visible = !connectionPanel.Visible;
			// Switches between the two Marlett glyph characters; "t" is the designer's initial
			// value, matching the visible panel.
			toggleConnectionPanelButton.Text = connectionPanel.Visible ? "t" : "u";
		}

		public void OnSelectedOptionPropagated()
		{
			var controller = root.DeviceController;

			configurator.Controller = controller;
			configPanel.SetConfigNode(controller.ConfigNode);
			diagramView.SetDisplay(controller.Display);

			UpdateModePanel();
		}

		private void OnModeChanged()
		{
			TurnPage();
			UpdateCommandPanel();
		}

		private void TurnPage()
		{
			pageControl.SelectedPage = (modePanel.SelectedMode == Mode.Measuring)
				? measurementPage
				: configPage;
		}

		/// <summary>
		/// The mode panel shows only with more than one Mode-category command; with one, it is
		/// hidden. When Configuring is already selected, the command panel is refreshed directly.
		/// Otherwise switching to Configuring relies on the SelectedModeChanged handler to turn the
		/// page and refresh commands.
		/// </summary>
		private void UpdateModePanel()
		{
			var commandsNumber = root.DeviceController.ApplicationCommands.Count(x => (x.Category & ApplicationCommandCategory.Mode) > 0);
			modePanel.Visible = commandsNumber > 1;

			if (modePanel.SelectedMode == Mode.Configuring)
				UpdateCommandPanel();
			else
				modePanel.SelectedMode = Mode.Configuring;
		}

		private void UpdateCommandPanel()
		{
			var commands = root.DeviceController.ApplicationCommands;
			var category = modePanel.SelectedMode.Category;

			// A command matches when its category flags and the mode's category share at least one
			// bit.
			commandPanel.SetCommands(commands.Where(x => (x.Category & category) > 0));
		}

		private void IdentifyDevice()
		{
			var identifyCommand = root.DeviceController.ApplicationCommands.FirstOrDefault(x => x is IdentifyCommand);
			// RunWorkerAsync throws while the worker is busy, so identification is skipped during
			// another command.
			if ((identifyCommand != null) && (!worker.IsBusy))
				Run(identifyCommand);
		}

		public void Run(ApplicationCommand command)
		{
			// A running command acts as a toggle: triggering it again stops it instead of starting
			// a new run.
			if (command.Running)
			{
				command.Stop();
				return;
			}

			currentCommand = command;
			BeforeCommand();
			worker.RunWorkerAsync(command);
		}

		private void BeforeCommand()
		{
			CommandStarted(this, EventArgs.Empty);
			// The diagram refresh timer runs only for commands the user stops, so the display
			// updates while they run.
			timer.Enabled = currentCommand.UserStopsCommand;
			SetControls(false);
		}

		private void AfterCommand()
		{
			timer.Stop();
			SetControls(true);

			// Redraws once with the final data after the timer stops.
			diagramView.Invalidate();

			CommandStopped(this, EventArgs.Empty);
		}

		private void UpdateDiagram()
		{
			diagramView.BeginUpdate();
			root.DeviceController.Display.Update();
			diagramView.EndUpdate();
		}

		private void ShowSaveFileDialog()
		{
			if (root.SelectedModule == null)
				return;

			fileDialogPair.ShowSaveFileDialog();
		}

		private void SetControls(bool enabled)
		{
			if (IsHandleCreated && !InvokeRequired)
			{
				connectionPanel.DeviceSelectorEnabled = enabled;
				progressBar.Visible = !enabled;
				// Cleared on both enable and disable, so a monitor from a finished command is
				// never kept.
				progressBar.Monitor = null;
				modePanel.Enabled = enabled;

				foreach (var control in commandPanel.Controls.OfType<Control>())
					control.Enabled = enabled;
			}
			else
				BeginInvoke(new Action<bool>(SetControls), enabled);
		}

		private void FileDialogShowing(object sender, CancelEventArgs e)
		{
			var module = root.SelectedModule;

			if (module == null)
			{
				// With no module selected there is no extension or filter to apply, so the dialog
				// is cancelled.
				e.Cancel = true;
				return;
			}

			fileDialogPair.DefaultExt = module.DefaultExtension;
			fileDialogPair.Filter = module.FileFilter;
		}

		private void OpenFileOk(object sender, CancelEventArgs e)
		{
			OpenFile(fileDialogPair.FileName);
		}

		private void OpenFile(string fileName)
		{
			SetStatusText("Открытие файла...");
			// Forces a repaint so the status text appears before the synchronous load blocks the
			// UI thread.
			Refresh();

			try
			{
				root.SelectedModule.Load(fileName);
			}
			catch
			{
				Notify("Ошибка открытия файла");
				return;
			}

			configPanel.ResetView();
			SetStatusText(string.Format("Загружена конфигурация из файла \"{0}\"", Path.GetFileName(fileName)));
		}

		private void SaveFileOk(object sender, CancelEventArgs e)
		{
			try
			{
				root.SelectedModule.Save(fileDialogPair.FileName);
			}
			catch
			{
				Notify("Ошибка сохранения файла");
				return;
			}

			SetStatusText("Файл сохранен");
		}

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			base.WndProc(ref m);
			// Base processing comes first, then Hid receives every message to detect device
			// changes.
			Hid.WndProc(ref m);
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);

			// If another handler cancelled the close, nothing is stopped, saved or disposed.
			if (e.Cancel)
				return;

			StopCurrentCommand();
			SaveState();
			DisposeModules();
		}

		private void StopCurrentCommand()
		{
			if ((currentCommand != null) && (currentCommand.Running))
				currentCommand.Stop();
		}

		private void SaveState()
		{
			var serializer = new JsonSerializer();
			try
			{
				// CreateText overwrites the previous state; write failures are ignored.
				using (var writer = File.CreateText(StateFile))
					serializer.Serialize(writer, State);
			}
			catch
			{
			}
		}

		private void DisposeModules()
		{
			foreach (var module in modules)
				module.Dispose();
		}
	}
}
