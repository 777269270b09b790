/*
 * Runs a four-page wizard that fills in the host's Channel. Page 0 takes credentials and fetches a
 * token, the channel list and a publish address; pages 1 and 2 share one panel for the data rate
 * and a bandwidth test; page 3 confirms. Navigation updates _activePage and _previousPage and then
 * calls UpdateButtons and ShowPage, which skip their work when the two are equal, except that
 * ShowPage closes the dialog with OK when this happens on the last page. The test outcome sets
 * _maxPixels, which drives both the default resolution pick and the warning colour in the
 * owner-drawn resolution list. Token accounts and profile values go to host share-service storage,
 * with values serialized by BinaryFormatter, and optional host members are reached through
 * reflection with failures swallowed or logged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml;

using SplitMediaLabs.Xsplit.AddinFramework;
using SplitMediaLabs.Xsplit.AddinFramework.Classes;

using XSplit.ControlLibrary;

namespace elnono
{
	/// <summary>
	/// Setup dialog built on the host's AutoSetupChannel; its AuthElnono helper is held both in the
	/// oauth field and in the base _oAuth field, and every page switch goes through ShowPage.
	/// </summary>
	public class AutoSetup : SplitMediaLabs.Xsplit.AddinFramework.AutoSetupChannel, IChannelDialog
	{
		/// <summary>
		/// Taken from frmElnono, so the channel's ServiceName and the Name built in ValidatePage,
		/// such as "&lt;ServiceName&gt; - &lt;user&gt;", match it.
		/// </summary>
		public static readonly string ServiceName = frmElnono.ServiceName;

		/// <summary>
		/// Page indices run from 0 to _lastPage; _previousPage holds the page before the last
		/// navigation, and equality of the two means a click did not move the wizard.
		/// </summary>
		private int _activePage = 0;
		private int _lastPage = 0;
		private int _previousPage = 0;
		private Point _pageLocation;
		/// <summary>
		/// _bwTested is set once a test succeeds and _bwTestSkip once the user agrees to go on
		/// untested; both are cleared whenever page 1 is shown, so page 2 then runs the test again.
		/// </summary>
		private bool _bwTested = false;
		/// <summary>
		/// Pixel budget from GetMaxPixelsByDataRate; a resolution whose Width*Height exceeds it is
		/// drawn in the warning colour and is never chosen as the default selection.
		/// </summary>
		private long _maxPixels = 0;
		private bool _bwTestSkip = false;
		private AuthElnono oauth;
		/// <summary>
		/// Lowest nonzero data rate accepted on pages 1 and 2, and the floor applied to a suggested
		/// rate after a test with dips; a rate of 0 still passes validation.
		/// </summary>
		private const int MinimumMaxrate = 200;

		private const uint SWP_NOSIZE = 0x0001;
		private const uint SWP_NOMOVE = 0x0002;
		private const uint SWP_SHOWWINDOW = 0x0040;
		private const uint WM_CLOSE = 0x0010;

		/// <summary>
		/// Built once by GetResolutions and reused for the dialog's lifetime, so the include and
		/// exclude lists from config are applied only on the first build.
		/// </summary>
		ResolutionList _resolutions;
		private Color warningColor = Color.Firebrick;
		private Brush warningBrush = Brushes.Firebrick;

		/// <summary>
		/// In design mode only the designer controls are created. Otherwise the window is fitted to
		/// the start panel: with its designer bounds at (81,15) and 452x182, Right is 533 and
		/// Bottom 197, giving a 576x283 window, and the bottom-anchored buttons and checkbox move
		/// up with that edge.
		/// </summary>
		public AutoSetup()
		{
			InitializeComponent();

			if (DesignMode)
				return;

			this._oAuth = oauth = new AuthElnono(this);
			this.Size = new Size(pnlStart.Right + 43, pnlStart.Bottom + 86);
		}

		protected override void OnLoad(EventArgs e)
		{
			if (DesignMode)
				return;

			// oauth receives ChannelDefaults ahead of base.OnLoad, while Channel is handed to it
			// only after the base load and ServiceName assignment.
			oauth.ChannelDefaults = this.ChannelDefaults;
			base.OnLoad(e);

			base.ApplyTheme();
			base.LocalizeControl(this);
			// When this StaticClass flag is set, the resolution label uses the localized text
			// stored under its name plus the Xbc5003 suffix.
			if (StaticClass.RestructureMainMenuForXbc5003)
				lblResolution2.Text = base.GetLocalizedText(lblResolution2.Name + "Xbc5003");

			this.Channel.ServiceName = ServiceName;

			oauth.Channel = this.Channel;

			_lastPage = 3;
			_activePage = 0;
			// int.MinValue differs from every page index, so the first UpdateButtons and ShowPage
			// calls are not skipped by their equality checks.
			_previousPage = int.MinValue;
			UpdateButtons();
			// Every page panel is later moved to this spot, so their separate designer positions
			// matter only at design time.
			_pageLocation = pnlStart.Location;
			ShowPage();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			this.Activate();
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);

			// Raises the window to the top of the z-order and shows it; SWP_NOSIZE and SWP_NOMOVE
			// make the zero position and size arguments ignored.
			WinApi.SetWindowPos(this.Handle, WinApi.HWND_TOP,
								0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_SHOWWINDOW);
		}

		/// <summary>
		/// Stepping back from page 0 gives -1, clamped to 0, so both indices equal 0 and the
		/// following calls change nothing.
		/// </summary>
		private void btnBack_Click(object sender, EventArgs e)
		{
			_previousPage = _activePage--;
			if (_activePage < 0)
				_activePage = 0;
			UpdateButtons();
			ShowPage();
		}

		/// <summary>
		/// Shows the panel for _activePage and hides the others. When the page did not change it
		/// acts only on the last page: Next there sets _previousPage to 3 and _activePage to 4,
		/// clamped back to 3, so the dialog closes with OK.
		/// </summary>
		private void ShowPage()
		{
			if (_activePage == _previousPage)
			{
				if (_activePage == _lastPage)
				{
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
				return;
			}

			switch (_activePage)
			{
				case 0:
					pnlStart.Location = _pageLocation;
					pnlStart.Show();
					pnlStart.BringToFront();
					this.txtUsername.Focus();
					neverShowAgain.Show();
					pnlDataRate.Hide();
					pnlFinish.Hide();
					break;

				case 1:
					pnlDataRate.Location = _pageLocation;
					pnlDataRate.Show();
					pnlDataRate.BringToFront();
					this.numDataRate.Focus();

					// Reaching page 1 discards any earlier test result, so the next move to page 2
					// tests the rate again.
					_bwTested = false;
					_bwTestSkip = false;
					lblBwTestResult.Hide();
					lblResolution2.Hide();
					cboResolution.Hide();
					light.Hide();
					neverShowAgain.Hide();

					pnlStart.Hide();
					pnlFinish.Hide();
					break;

				case 2:
					pnlDataRate.Location = _pageLocation;
					pnlDataRate.Show();
					pnlDataRate.BringToFront();
					this.numDataRate.Focus();

					// The test runs only when there is neither a result nor a skip, so returning
					// to page 2 from page 3 reuses the earlier outcome and just shows the
					// resolution picker.
					if (!_bwTested && !_bwTestSkip)
					{
						// If the host has TestBandwidthDialogOptions, the three-argument
						// TestBandwidth overload is found by reflection and given options with
						// AutoClose, HideLine1 and HideLogsLink set; otherwise the two-argument
						// overload is called directly.
						MethodInfo dynMethod = null;
						Type TestBandwidthDialogOptionsType = Type.GetType("SplitMediaLabs.Xsplit.AddinFramework.TestBandwidthDialogOptions, SplitMediaLabs.Xsplit.AddinFramework", false);
						if (TestBandwidthDialogOptionsType != null)
							dynMethod = this.GetType().GetMethod("TestBandwidth", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
															 null, new[] { typeof(Action<TestBandwidthEventArgs>), typeof(Action<TestBandwidthEventArgs>), TestBandwidthDialogOptionsType }, null);
						DialogResult result;
						if (dynMethod != null)
						{
							object options = Activator.CreateInstance(TestBandwidthDialogOptionsType);
							TestBandwidthDialogOptionsType.InvokeMember("AutoClose",
							  BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty,
							  null,
							  options,
							  new object[] { true });
							TestBandwidthDialogOptionsType.InvokeMember("HideLine1",
							  BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty,
							  null,
							  options,
							  new object[] { true });
							TestBandwidthDialogOptionsType.InvokeMember("HideLogsLink",
							  BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty,
							  null,
							  options,
							  new object[] { true });
							result = (DialogResult)dynMethod.Invoke(this, new object[] { (Action<TestBandwidthEventArgs>)OnTestBandwidthSuccess, (Action<TestBandwidthEventArgs>)OnTestBandwidthFailure, options });
						}
						else
							result = TestBandwidth(new Action<TestBandwidthEventArgs>(OnTestBandwidthSuccess), new Action<TestBandwidthEventArgs>(OnTestBandwidthFailure));
						// A cancelled test is reported through the failure handler with null
						// arguments, which still fills the resolution list but leaves the status
						// light untouched.
						if (result == DialogResult.Cancel)
							OnTestBandwidthFailure(null);
					}
					else
					{
						lblResolution2.Show();
						cboResolution.Show();
					}

					pnlStart.Hide();
					pnlFinish.Hide();
					break;

				case 3:
					pnlFinish.Location = _pageLocation;
					pnlFinish.Show();
					pnlFinish.BringToFront();
					this.btnNext.Focus();

					pnlStart.Hide();
					pnlDataRate.Hide();
					break;
			}
		}

		/// <summary>
		/// Marks the test as passed and rebuilds the resolution list for the current rate. With
		/// dips the rate is replaced by the suggested one, raised to at least MinimumMaxrate: a
		/// suggestion of 150 becomes 200, while 2500 stays 2500.
		/// </summary>
		private void OnTestBandwidthSuccess(TestBandwidthEventArgs e)
		{
			// Set before the rate changes below, so the ValueChanged handler that change fires
			// also recomputes; the result label it hides is shown again further down.
			this._bwTested = true;
			if (e != null)
			{
				if (e.DipCount > 0)
				{
					numDataRate.Value = Math.Max(e.SuggestedMaxRate, MinimumMaxrate);
					lblBwTestResult.Text = base.GetLocalizedText("msgDataRateAdjusted");
					lblBwTestResult.ForeColor = warningColor;
				}
				else
				{
					lblBwTestResult.Text = string.Format(base.GetLocalizedText("msgBwTestSuccess", "Your internet connection successfully passed the bandwidth test for {0} kbps."), (int)numDataRate.Value);
					lblBwTestResult.ForeColor = this.ForeColor;
				}
			}
			lblBwTestResult.Show();
			lblResolution2.Show();
			using (new WaitCursor())
			{
				_maxPixels = base.GetMaxPixelsByDataRate((int)numDataRate.Value);
			}
			UpdateResolutionList();
			cboResolution.Show();
			ReflectBandwidthTestResult(e);
		}

		/// <summary>
		/// Rebinds the combo and preselects the last entry in list order that fits _maxPixels and
		/// has a 4:3 ratio, using the stored AspectRatio or the computed one when it is empty. With
		/// a budget of 500000, 800x600 (480000) qualifies and 1024x768 (786432) does not; with no
		/// match the selection stays as binding left it.
		/// </summary>
		void UpdateResolutionList()
		{
			ResolutionList resolutions = GetResolutions();
			// Clearing DataSource first makes the combo rebind even when the same cached list
			// object is assigned again.
			cboResolution.DataSource = null;
			cboResolution.BeginUpdate();
			cboResolution.DataSource = resolutions;
			cboResolution.DisplayMember = "LongDesc";
			cboResolution.ValueMember = "LongDesc";
			cboResolution.EndUpdate();
			if (resolutions != null)
			{
				int index;
				if ((index = resolutions.FindLastIndex(r =>
						 r.Width * r.Height <= _maxPixels
						 && (!string.IsNullOrEmpty(r.AspectRatio) ? r.AspectRatio == "4:3" : r.GetComputedAspectRatio() == "4:3"))) >= 0)
					cboResolution.SelectedIndex = index;
			}
		}

		/// <summary>
		/// The base list is the host's AllResolutions property read by reflection, with any
		/// exception ignored; if that yields nothing, a copy of SelectedResolutions without its
		/// first entry is used instead.
		/// </summary>
		ResolutionList GetResolutions()
		{
			if (_resolutions != null)
				return _resolutions;
			try
			{
				_resolutions = base.Host.GetType().InvokeMember("AllResolutions",
								BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty,
								null,
								base.Host,
								null) as ResolutionList;
			}
			catch
			{
			}
			if (_resolutions == null || _resolutions.Count == 0)
			{
				if (base.Host.SelectedResolutions != null)
				{
					_resolutions = (ResolutionList)base.Host.SelectedResolutions.Clone();
					_resolutions.RemoveAt(0);
				}
			}
			XmlDocument xmldoc = _oAuth.GetXmlConfigDefault("config/wizard/includedResolutions");
			if (xmldoc != null && xmldoc.DocumentElement != null)
			{
				ResolutionList requiredResolutions = new ResolutionList();
				requiredResolutions.FromXml(xmldoc.DocumentElement.InnerXml);

				if (_resolutions == null || _resolutions.Count == 0)
					_resolutions = requiredResolutions;
				else
				{
					// Entries are matched on width and height only, and the list is sorted only
					// when something was added, so an unchanged list keeps its order.
					bool hasNewResolution = false;
					for (int i = 0; i < requiredResolutions.Count; i++)
					{
						Resolution res = requiredResolutions[i];
						if (!_resolutions.Exists(r => r.Width == res.Width && r.Height == res.Height))
						{
							_resolutions.Add(res);
							hasNewResolution = true;
						}
					}
					if (hasNewResolution)
						_resolutions.Sort();
				}
			}
			// Exclusions come from GetXmlConfig while inclusions used GetXmlConfigDefault; each
			// excluded width and height removes every entry of that size.
			xmldoc = _oAuth.GetXmlConfig("config/wizard/excludedResolutions");
			if (xmldoc != null && xmldoc.DocumentElement != null)
			{
				ResolutionList excludedResolutions = new ResolutionList();
				excludedResolutions.FromXml(xmldoc.DocumentElement.InnerXml);

				// With nothing to filter, the list is left as it is.
				if (_resolutions != null)
				{
					for (int i = 0; i < excludedResolutions.Count; i++)
					{
						Resolution res = excludedResolutions[i];
						_resolutions.RemoveAll(r => r.Width == res.Width && r.Height == res.Height);
					}
				}
			}
			return _resolutions;
		}

		/// <summary>
		/// Owner-draws each item: entries over the pixel budget, or items that are not a
		/// Resolution, get the warning brush and the rest black; index -1 gets only the background.
		/// </summary>
		void cboResolution_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index < 0)
				return;
			ComboBox cbo = (ComboBox)sender;
			Resolution res = cbo.Items[e.Index] as Resolution;
			string text = res == null ? "" : res.LongDesc;
			Brush brush;
			if (res == null || res.Width * res.Height > _maxPixels)
				brush = warningBrush;
			else
				brush = Brushes.Black;
			e.Graphics.DrawString(text, cbo.Font, brush, e.Bounds.X, e.Bounds.Y);
		}

		/// <summary>
		/// Reports a failed or cancelled test with a warning, yet still computes the pixel budget
		/// and list from the current rate so a resolution can be picked. The light is handled only
		/// when event arguments exist, after a reflective set of LightImage whose failures are
		/// ignored.
		/// </summary>
		void OnTestBandwidthFailure(TestBandwidthEventArgs e)
		{
			lblBwTestResult.Text = base.GetLocalizedText("msgBwTestFailedOrCancelled");
			lblBwTestResult.ForeColor = warningColor;
			lblBwTestResult.Show();
			lblResolution2.Show();
			using (new WaitCursor())
			{
				_maxPixels = base.GetMaxPixelsByDataRate((int)numDataRate.Value);
			}
			UpdateResolutionList();
			cboResolution.Show();

			if (e != null)
			{
				try
				{
					e.GetType().InvokeMember("LightImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty, null, e, null);
				}
				catch
				{
				}
				ReflectBandwidthTestResult(e);
			}
		}

		/// <summary>
		/// Tries to set AutoClose on the arguments; when that member is missing it searches windows
		/// from this handle for one titled with the localized Bandwidth Tester text and scans its
		/// children. A child reading Hide details marks it expanded, the last 16x16 child is taken
		/// as the light button, and an expanded tester window is sent WM_CLOSE.
		/// </summary>
		void ReflectBandwidthTestResult(TestBandwidthEventArgs e)
		{
			if (e == null)
				return;

			IntPtr hwnd = IntPtr.Zero;
			bool isExpanded = false;
			IntPtr hwndBtn = IntPtr.Zero;
			Rectangle rectBtn = Rectangle.Empty;
			try
			{
				e.GetType().InvokeMember("AutoClose", BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty,
						null, e, new object[] { true });
			}
			catch (MissingMemberException)
			{
				EnumWindows ew = new EnumWindows();
				ew.GetWindows(this.Handle);
				for (int i = 0; i < ew.Items.Count; i++)
				{
					var item = ew.Items[i];
					if (item.Text == base.GetLocalizedText("BandwidthTester", "Bandwidth Tester"))
					{
						hwnd = item.Handle;
						break;
					}
				}

				if (hwnd != IntPtr.Zero)
				{
					ew.GetWindows(hwnd);
					for (int i = 0; i < ew.Items.Count; i++)
					{
						var item = ew.Items[i];
						if (item.Text == "Hide details" && !isExpanded)
							isExpanded = true;
						else if (item.Size == new Size(16, 16))
						{
							hwndBtn = item.Handle;
							rectBtn = item.Rect;
						}
					}

					if (isExpanded)
						WinApi.PostMessage(hwnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
				}
			}
			catch (Exception ex)
			{
				Utils.WriteToDebugView(ex.ToString());
			}

			// With no tester window found the image comes from the LightImage property; with one,
			// a screenshot of the button's rectangle is used. No image hides the light box.
			Image img = null;
			if (hwnd == IntPtr.Zero)
			{
				try
				{
					img = (Image)e.GetType().InvokeMember("LightImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, e, null);
				}
				catch (Exception ex)
				{
					Utils.WriteToDebugView(ex.ToString());
				}
			}
			else if (hwndBtn != IntPtr.Zero && rectBtn != Rectangle.Empty)
				img = Gdi.GetScreenshot(rectBtn, true);
			if (img != null)
			{
				light.Image = img;
				light.Show();
			}
			else
				light.Hide();
		}

		/// <summary>
		/// Skipped when the page did not change, leaving the buttons as they were. Back is enabled
		/// past page 0, and Next reads Finish on the last page.
		/// </summary>
		private void UpdateButtons()
		{
			if (_activePage == _previousPage)
				return;
			btnBack.Enabled = (_activePage > 0);
			btnNext.Enabled = true;
			if (_activePage < _lastPage)
				btnNext.Text = GetLocalizedText("btnNext", "Next");
			else
				btnNext.Text = GetLocalizedText("btnFinish", "Finish");
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Any close without OK, including the title-bar button, reports Cancel. The opt-out is
		/// sent after base.OnClosing whenever the checkbox is ticked, whatever the result.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (this.DialogResult != DialogResult.OK)
				this.DialogResult = DialogResult.Cancel; //for X button
			base.OnClosing(e);
			if (neverShowAgain.Checked)
				SendOptOutChoice(1, 1);
		}

		/// <summary>
		/// Stores a value in the first profile entry, reloading the profile when none is held or
		/// its Id belongs to another ProfileId, creating the list and entry if still absent, then
		/// saving to the host at once.
		/// </summary>
		internal void SetProfileData(string name, object value)
		{
			if (this._serviceProfiles == null || this._serviceProfiles.Count == 0 ||
				!string.IsNullOrEmpty(this._serviceProfiles.Id) && this.ProfileId != this._serviceProfiles.Id)
				LoadServiceProfile(this.ProfileId);
			if (this._serviceProfiles == null)
				this._serviceProfiles = new ServicePropertiesList() { Id = this.ProfileId };
			if (this._serviceProfiles.Count == 0)
				this._serviceProfiles.Add(new ServiceProperties());
			this._serviceProfiles[0].SetDataProperty(name, ObjectToBytes(value));
			SaveServiceProfile(Host, this.ProfileId);
		}

		/// <summary>
		/// Reads a value the way SetProfileData stores it and converts with Convert.ChangeType, so
		/// an int 5 read as string gives "5"; a missing entry or a failed conversion returns
		/// default(T). A list created here is not saved.
		/// </summary>
		internal T GetProfileData<T>(string name)
		{
			T ret = default(T);
			if (this._serviceProfiles == null || this._serviceProfiles.Count == 0 ||
				!string.IsNullOrEmpty(this._serviceProfiles.Id) && this.ProfileId != this._serviceProfiles.Id)
			{
				LoadServiceProfile(this.ProfileId);
			}

			if (this._serviceProfiles == null)
				this._serviceProfiles = new ServicePropertiesList() { Id = this.ProfileId };
			if (this._serviceProfiles.Count == 0)
				this._serviceProfiles.Add(new ServiceProperties());

			byte[] bytes = this._serviceProfiles[0].GetDataProperty(name);
			object obj = bytes == null ? null : BytesToObject(bytes);
			if (obj != null)
			{
				try
				{
					ret = (T)Convert.ChangeType(obj, typeof(T));
				}
				catch
				{
				}
			}
			return ret;
		}

		/// <summary>
		/// Null in gives null out; the Base64 pair only adds text encoding around the
		/// BinaryFormatter byte form.
		/// </summary>
		internal static string ObjectToBase64String(object value)
		{
			if (value == null)
				return null;
			return Convert.ToBase64String(ObjectToBytes(value));
		}

		internal static object Base64StringToObject(string value)
		{
			if (value == null)
				return null;
			return BytesToObject(Convert.FromBase64String(value));
		}

		/// <summary>
		/// Copies the bytes into a fresh stream and rewinds it before deserializing, since
		/// Deserialize reads from the current position.
		/// </summary>
		internal static object BytesToObject(byte[] data)
		{
			if (data == null)
				return null;

			MemoryStream stream = new MemoryStream();
			BinaryFormatter formatter = new BinaryFormatter();

			stream.Write(data, 0, data.Length);
			stream.Seek(0, SeekOrigin.Begin);
			return formatter.Deserialize(stream);
		}

		internal static byte[] ObjectToBytes(object value)
		{
			if (value == null)
				return null;

			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			formatter.Serialize(stream, value);
			byte[] bytes = stream.ToArray();
			stream.Dispose();
			return bytes;
		}

		/// <summary>
		/// Also forms the storage key that LoadTokenCredentials and SaveTokenCredentials build by
		/// appending a username.
		/// </summary>
		public override Guid ServiceId
		{
			get
			{
				return frmElnono.ServiceId1;
			}
		}


		#region Wizard OOP related codes
		/// <summary>
		/// Calls the host's CallFunction by name, case-insensitively, through reflection; a host
		/// without it only produces a debug-view entry.
		/// </summary>
		private void SendOptOutChoice(sbyte choice, uint reason)
		{
			try
			{
				Host.GetType().InvokeMember("CallFunction",
								BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.IgnoreCase,
								null, Host,
								new object[] { "SendChannelWizardOptOutRequest", choice, reason });
			}
			catch (Exception ex)
			{
				Utils.WriteToDebugView(ex.ToString());
			}
		}

		/// <summary>
		/// Moves forward only when the current page validates, clamping at the last page so Finish
		/// there triggers the close in ShowPage.
		/// </summary>
		private void btnNext_Click(object sender, EventArgs e)
		{
			if (ValidatePage())
			{
				_previousPage = _activePage;
				_activePage++;
				if (_activePage > _lastPage)
					_activePage = _lastPage;
				UpdateButtons();
				ShowPage();
			}
		}

		/// <summary>
		/// Checks the current page and copies its inputs into Channel, returning false after
		/// showing a message. Page 0 makes the network calls; pages 1 and 2 check the rate and the
		/// resolution.
		/// </summary>
		private bool ValidatePage()
		{
			bool ret = true;
			switch (_activePage)
			{
				#region 0
				case 0:
					// Check user name
					string user = txtUsername.Text.Trim();
					if (user.Length == 0)
					{
						frmMessageBox.Show(this, GetLocalizedText("UsernameIsEmpty"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						txtUsername.Focus();
						ret = false;
					}
					// Check password
					if (ret)
					{
						if (txtPassword.Text.Trim().Length == 0)
						{
							frmMessageBox.Show(this, GetLocalizedText("PasswordIsEmpty"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							txtPassword.Focus();
							ret = false;
						}
					}


					// Get the stream info.
					if (ret)
					{
						this.Channel.Username = oauth.Username = txtUsername.Text;
						this.Channel.Password = oauth.Password = txtPassword.Text;

						// A throwing GetNewToken leaves this fresh instance, whose success flag is
						// read below; the username is set and the token saved either way.
						AccessTokenJson tokens = new AccessTokenJson();
						Dictionary<string, string> cList = new Dictionary<string, string>();
						using (new WaitCursor()) // Show the hour glass
						{
							try
							{
								tokens = oauth.GetNewToken(this.Channel.Username, this.Channel.Password);
							}
							catch
							{
							}
							tokens.username = this.Channel.Username;
							SaveTokenCredentials(tokens);
							if (tokens.success)
							{
								try
								{
									cList = oauth.GetChannels();
								}
								catch (ShowMessageException smsgex)
								{
									tokens.error_desc = smsgex.Message;
								}
								catch
								{
									tokens.error_desc = GetLocalizedText("msgGeneralWebApiError");
								}
							}
						}
						// Any of these ends the page: no token, no channels, or an empty
						// StreamName. The message is the captured error text when one exists.
						if (!tokens.success || cList == null || cList.Count == 0 || string.IsNullOrEmpty(this.Channel.StreamName))
						{
							frmMessageBox.Show(this,
									string.IsNullOrEmpty(tokens.error_desc)
										? string.Format(GetLocalizedText("StreamChannelIsEmpty"), frmElnono.MenuName)
										: tokens.error_desc,
									this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							ret = false;
						}
						else
						{
							// Only the first channel is used: its key becomes StreamChannel and
							// its value the Link, and an empty value is reported as an unknown
							// user.
							KeyValuePair<string, string> rtmpKeyPair = new KeyValuePair<string, string>();
							foreach (KeyValuePair<string, string> cListPair in cList)
							{
								rtmpKeyPair = cListPair;
								break;
							}

							// Check if stream key or rtmp is empty.
							if (string.IsNullOrEmpty(rtmpKeyPair.Value))
							{
								frmMessageBox.Show(this, GetLocalizedText("UsernameIsUnknown"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
								txtUsername.Focus();
								ret = false;
							}
							else
							{
								this.Channel.StreamChannel = rtmpKeyPair.Key;
								this.Channel.Link = rtmpKeyPair.Value;
							}
						}
					}

					// GetRtmp reports errors either by throwing or through args.Exception; a
					// ShowMessageException's text is shown as is, and anything else gets the
					// general web error.
					if (ret)
					{
						Exception except = null;
						using (new WaitCursor()) // Show the hour glass
						{
							StartStreamArgs args = new StartStreamArgs(this.Channel, false);
							try
							{
								ret = oauth.GetRtmp(args);
								except = args.Exception;
							}
							catch (Exception ex)
							{
								except = ex;
							}
						}

						if (!ret)
						{
							if (except != null && except is ShowMessageException)
								frmMessageBox.Show(except.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							else
								frmMessageBox.Show(GetLocalizedText("msgGeneralWebApiError"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
					}

					if (ret)
					{
						try
						{
							UserSettingsJson settings = oauth.GetUserSettings();
							// A positive max_bitrate can only lower the spinner's maximum: with
							// the designer maximum 14000 and 3500 from the account, the cap
							// becomes 3500. Errors here are logged and do not fail the page.
							if (settings.success && settings.max_bitrate > 0)
								numDataRate.Maximum = Math.Min(numDataRate.Maximum, settings.max_bitrate);
						}
						catch (Exception ex)
						{
							Utils.WriteToDebugView(ex.ToString());
							Utils.LogException(ex, "", "", "");
						}
					}

					if (ret)
					{
						// Uses the trimmed username checked at the top of this case.
						this.Channel.Name = ServiceName + " - " + user;
					}

					break;
				#endregion

				#region 1
				// A rate of 0 passes while 1 to 199 is refused; the stored form appends k, so 600
				// becomes "600k".
				case 1:
				case 2:

					// Check maxrate
					if (numDataRate.Value > 0 && numDataRate.Value < MinimumMaxrate)
					{
						frmMessageBox.Show(this, GetLocalizedText("msgMaxBitrateIsTooLow"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						ret = false;
					}
					else this.Channel.MaxBitrate = numDataRate.Value.ToString("0k");
					// Leaving page 2 untested needs a Yes, which sets _bwTestSkip so that
					// returning from page 3 does not start the test.
					if (ret && _activePage == 2 && !_bwTested)
					{
						ret = frmMessageBox.Show(this, GetLocalizedText("msgNoBwTestWarning", "Your desired data rate has not been tested against your actual upload speed. Proceed anyway?"), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
						_bwTestSkip = ret;
					}
					if (ret)
					{
						// With the resolution setting hidden nothing is taken from the combo; the
						// reflective flag is true only for a visible, enabled combo with a nonzero
						// selected size.
						Resolution res = !base.HideResolutionSetting ? cboResolution.SelectedItem as Resolution : null;
						if (res != null)
						{
							this.Channel.VideoHeight = res.Height;
							this.Channel.VideoWidth = res.Width;
						}
						this.Channel.GetType().InvokeMember("DontUseDefaultMixerResolution",
							BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetProperty | BindingFlags.IgnoreCase,
							null, this.Channel, new object[] { !base.HideResolutionSetting && cboResolution.Enabled && res != null && res.Height != 0 && res.Width != 0 });
					}
					break;
				#endregion
			}
			return ret;
		}

		/// <summary>
		/// Before any test on pages 0 and 1 a change does nothing; afterwards it hides the now
		/// stale result text and refreshes the budget and list.
		/// </summary>
		void numDataRate_ValueChanged(object sender, EventArgs e)
		{
			if (_bwTested || _activePage > 1)
			{
				lblBwTestResult.Hide();
				using (new WaitCursor())
				{
					_maxPixels = base.GetMaxPixelsByDataRate((int)numDataRate.Value);
				}
				UpdateResolutionList();
			}
		}

		/// <summary>
		/// Ticking the opt-out disables navigation; unticking restores it through UpdateButtons and
		/// ShowPage, which act only when _activePage differs from _previousPage.
		/// </summary>
		void neverShowAgain_CheckedChanged(object sender, EventArgs e)
		{
			if (neverShowAgain.Checked)
			{
				btnNext.Enabled = btnBack.Enabled = false;
			}
			else
			{
				UpdateButtons();
				ShowPage();
			}
		}
		#endregion

		#region Token Credentials (oauth)

		/// <summary>
		/// Reads the share-service data stored under ServiceId plus the username and loads the
		/// token of the first profile with that username; without a username it does nothing.
		/// </summary>
		public void LoadTokenCredentials()
		{
			if (this.Channel == null || string.IsNullOrEmpty(this.Channel.Username)) return;

			ServicePropertiesList plist =
				ServicePropertiesList.Deserialize(base.Host.LoadShareServiceData(this.ServiceId + this.Channel.Username));
			if (plist.Count > 0)
			{
				foreach (ServiceProperties profile in plist)
				{
					if (string.Equals(profile.GetStringProperty("username"), this.Channel.Username))
					{
						oauth.LoadToken(profile);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Stores the attempt even when it failed, and returns its success flag.
		/// </summary>
		public bool SaveTokenCredentials(AccessTokenJson json)
		{
			oauth.AccessTokenJson = json;
			// The new account replaces any stored one of the same user, so loading finds the last attempt.
			this.ServiceProfiles.RemoveAll(profile => string.Equals(profile.GetStringProperty(AccessTokenJson.UsernameName), json.username));
			this.ServiceProfiles.Add(oauth.CreateNewAccount());

			base.Host.StoreShareServiceData(this.ServiceId + oauth.Username, this.ServiceProfiles.Serialize());

			return json.success;
		}
		#endregion


		/// <summary>
		/// Pre-installed channels get ChannelDefaults2 copied over after the base step.
		/// </summary>
		protected override void OnBeforeFixChannelSettings(bool isEditing)
		{
			base.OnBeforeFixChannelSettings(isEditing);
			if (this.Channel != null && this.Channel.IsPreInstalled)
				this.Channel.CopyFrom2(this.ChannelDefaults2);
		}

		/// <summary>
		/// Unhooks the designer-wired handlers and releases both images before the component
		/// container is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			numDataRate.ValueChanged -= numDataRate_ValueChanged;
			btnCancel.Click -= btnCancel_Click;
			btnNext.Click -= btnNext_Click;
			btnBack.Click -= btnBack_Click;
			neverShowAgain.CheckedChanged -= neverShowAgain_CheckedChanged;
			cboResolution.DrawItem -= cboResolution_DrawItem;

			if (light.Image != null)
				light.Image.Dispose();
			light.Image = null;
			pictureBox1.Image.Dispose();
			pictureBox1.Image = null;

			this._oAuth = oauth = null;
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer stuff
		#region Designer variables

		private System.ComponentModel.IContainer components;
		private Button btnBack;
		private Button btnNext;
		private Button btnCancel;
		private Panel pnlDataRate;
		private Label lblHint3;
		private NumericUpDown numDataRate;
		private Panel pnlFinish;
		private Label lblHint5;
		private Panel pnlStart;
		private Label lblHint0;
		private PictureBox pictureBox1;
		private Label lblHint1;
		private Label lblLiveUsername;
		private TextBox txtUsername;
		private Label lblPassword;
		private TextBox txtPassword;
		private ComboBox cboResolution;
		private Label lblBwTestResult;
		private Label lblResolution2;
		private Panel panel1;
		private Label lblDataRate;
		private CheckBox neverShowAgain;
		private PictureBox light;
		#endregion

		#region Designer generated code

		/// <summary>
		/// Designer layout: the three page panels sit at different heights here, and ShowPage moves
		/// whichever is shown to pnlStart's location.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoSetup));
			this.btnBack = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pnlDataRate = new System.Windows.Forms.Panel();
			this.light = new System.Windows.Forms.PictureBox();
			this.numDataRate = new System.Windows.Forms.NumericUpDown();
			this.lblResolution2 = new System.Windows.Forms.Label();
			this.cboResolution = new System.Windows.Forms.ComboBox();
			this.lblBwTestResult = new System.Windows.Forms.Label();
			this.lblHint3 = new System.Windows.Forms.Label();
			this.lblDataRate = new System.Windows.Forms.Label();
			this.pnlFinish = new System.Windows.Forms.Panel();
			this.lblHint5 = new System.Windows.Forms.Label();
			this.pnlStart = new System.Windows.Forms.Panel();
			this.lblHint1 = new System.Windows.Forms.Label();
			this.lblLiveUsername = new System.Windows.Forms.Label();
			this.txtUsername = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.lblHint0 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.neverShowAgain = new System.Windows.Forms.CheckBox();
			this.pnlDataRate.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.light)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numDataRate)).BeginInit();
			this.pnlFinish.SuspendLayout();
			this.pnlStart.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// btnBack
			// 
			this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.btnBack.BackColor = System.Drawing.Color.DimGray;
			this.btnBack.Location = new System.Drawing.Point(316, 583);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(63, 23);
			this.btnBack.TabIndex = 5;
			this.btnBack.Text = "Back";
			this.btnBack.UseVisualStyleBackColor = false;
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// btnNext
			// 
			this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.btnNext.BackColor = System.Drawing.Color.DimGray;
			this.btnNext.Location = new System.Drawing.Point(385, 583);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(63, 23);
			this.btnNext.TabIndex = 6;
			this.btnNext.Text = "Next";
			this.btnNext.UseVisualStyleBackColor = false;
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.BackColor = System.Drawing.Color.DimGray;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(471, 583);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(63, 23);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// pnlDataRate
			// 
			this.pnlDataRate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(35)))), ((int)(((byte)(35)))));
			this.pnlDataRate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlDataRate.Controls.Add(this.light);
			this.pnlDataRate.Controls.Add(this.numDataRate);
			this.pnlDataRate.Controls.Add(this.lblResolution2);
			this.pnlDataRate.Controls.Add(this.cboResolution);
			this.pnlDataRate.Controls.Add(this.lblBwTestResult);
			this.pnlDataRate.Controls.Add(this.lblHint3);
			this.pnlDataRate.Controls.Add(this.lblDataRate);
			this.pnlDataRate.Location = new System.Drawing.Point(81, 203);
			this.pnlDataRate.Name = "pnlDataRate";
			this.pnlDataRate.Size = new System.Drawing.Size(452, 182);
			this.pnlDataRate.TabIndex = 2;
			this.pnlDataRate.Visible = false;
			// 
			// light
			// 
			this.light.Location = new System.Drawing.Point(119, 36);
			this.light.Name = "light";
			this.light.Size = new System.Drawing.Size(16, 16);
			this.light.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.light.TabIndex = 7;
			this.light.TabStop = false;
			// 
			// numDataRate
			// 
			this.numDataRate.Location = new System.Drawing.Point(14, 35);
			this.numDataRate.Maximum = new decimal(new int[] {
            14000,
            0,
            0,
            0});
			this.numDataRate.Name = "numDataRate";
			this.numDataRate.Size = new System.Drawing.Size(63, 20);
			this.numDataRate.TabIndex = 1;
			this.numDataRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numDataRate.Value = new decimal(new int[] {
            600,
            0,
            0,
            0});
			this.numDataRate.ValueChanged += new System.EventHandler(this.numDataRate_ValueChanged);
			// 
			// lblResolution2
			// 
			this.lblResolution2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.lblResolution2.Location = new System.Drawing.Point(11, 128);
			this.lblResolution2.Name = "lblResolution2";
			this.lblResolution2.Size = new System.Drawing.Size(316, 13);
			this.lblResolution2.TabIndex = 3;
			this.lblResolution2.Text = "Please select your broadcast resolution.";
			// 
			// cboResolution
			// 
			this.cboResolution.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.cboResolution.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.cboResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboResolution.FormattingEnabled = true;
			this.cboResolution.Location = new System.Drawing.Point(11, 147);
			this.cboResolution.Name = "cboResolution";
			this.cboResolution.Size = new System.Drawing.Size(430, 21);
			this.cboResolution.TabIndex = 4;
			this.cboResolution.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboResolution_DrawItem);
			// 
			// lblBwTestResult
			// 
			this.lblBwTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.lblBwTestResult.Location = new System.Drawing.Point(10, 58);
			this.lblBwTestResult.Name = "lblBwTestResult";
			this.lblBwTestResult.Size = new System.Drawing.Size(429, 33);
			this.lblBwTestResult.TabIndex = 5;
			this.lblBwTestResult.Text = "bandwidth \r\ntest result";
			// 
			// lblHint3
			// 
			this.lblHint3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.lblHint3.Location = new System.Drawing.Point(11, 10);
			this.lblHint3.Name = "lblHint3";
			this.lblHint3.Size = new System.Drawing.Size(429, 29);
			this.lblHint3.TabIndex = 0;
			this.lblHint3.Text = "Please enter your internet speed or desired upload speed.";
			// 
			// lblDataRate
			// 
			this.lblDataRate.AutoSize = true;
			this.lblDataRate.Location = new System.Drawing.Point(83, 37);
			this.lblDataRate.Name = "lblDataRate";
			this.lblDataRate.Size = new System.Drawing.Size(30, 13);
			this.lblDataRate.TabIndex = 2;
			this.lblDataRate.Text = "kbps";
			// 
			// pnlFinish
			// 
			this.pnlFinish.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(35)))), ((int)(((byte)(35)))));
			this.pnlFinish.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlFinish.Controls.Add(this.lblHint5);
			this.pnlFinish.Location = new System.Drawing.Point(81, 391);
			this.pnlFinish.Name = "pnlFinish";
			this.pnlFinish.Size = new System.Drawing.Size(452, 182);
			this.pnlFinish.TabIndex = 3;
			this.pnlFinish.Visible = false;
			// 
			// lblHint5
			// 
			this.lblHint5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.lblHint5.Location = new System.Drawing.Point(11, 57);
			this.lblHint5.Name = "lblHint5";
			this.lblHint5.Size = new System.Drawing.Size(430, 43);
			this.lblHint5.TabIndex = 0;
			this.lblHint5.Text = "Your {0} channel is ready to be created.\r\nPlease click Finish to proceed or click" +
	" Back to change your entries.";
			this.lblHint5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pnlStart
			// 
			this.pnlStart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(35)))), ((int)(((byte)(35)))));
			this.pnlStart.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlStart.Controls.Add(this.lblHint1);
			this.pnlStart.Controls.Add(this.lblLiveUsername);
			this.pnlStart.Controls.Add(this.txtUsername);
			this.pnlStart.Controls.Add(this.lblPassword);
			this.pnlStart.Controls.Add(this.txtPassword);
			this.pnlStart.Controls.Add(this.lblHint0);
			this.pnlStart.Location = new System.Drawing.Point(81, 15);
			this.pnlStart.Name = "pnlStart";
			this.pnlStart.Size = new System.Drawing.Size(452, 182);
			this.pnlStart.TabIndex = 1;
			// 
			// lblHint1
			// 
			this.lblHint1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.lblHint1.Location = new System.Drawing.Point(11, 96);
			this.lblHint1.Name = "lblHint1";
			this.lblHint1.Size = new System.Drawing.Size(307, 13);
			this.lblHint1.TabIndex = 1;
			this.lblHint1.Text = "Please enter your {0} credentials.";
			// 
			// lblLiveUsername
			// 
			this.lblLiveUsername.AutoSize = true;
			this.lblLiveUsername.Location = new System.Drawing.Point(11, 122);
			this.lblLiveUsername.Name = "lblLiveUsername";
			this.lblLiveUsername.Size = new System.Drawing.Size(58, 13);
			this.lblLiveUsername.TabIndex = 2;
			this.lblLiveUsername.Text = "Username:";
			// 
			// txtUsername
			// 
			this.txtUsername.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.txtUsername.Location = new System.Drawing.Point(75, 119);
			this.txtUsername.Name = "txtUsername";
			this.txtUsername.Size = new System.Drawing.Size(361, 20);
			this.txtUsername.TabIndex = 3;
			// 
			// lblPassword
			// 
			this.lblPassword.AutoSize = true;
			this.lblPassword.Location = new System.Drawing.Point(11, 151);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(56, 13);
			this.lblPassword.TabIndex = 4;
			this.lblPassword.Text = "Password:";
			// 
			// txtPassword
			// 
			this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.txtPassword.Location = new System.Drawing.Point(75, 148);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(361, 20);
			this.txtPassword.TabIndex = 5;
			// 
			// lblHint0
			// 
			this.lblHint0.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.lblHint0.Location = new System.Drawing.Point(10, 10);
			this.lblHint0.Name = "lblHint0";
			this.lblHint0.Size = new System.Drawing.Size(429, 73);
			this.lblHint0.TabIndex = 0;
			this.lblHint0.Text = resources.GetString("lblHint0.Text");
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(13)))), ((int)(((byte)(13)))), ((int)(((byte)(13)))));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Location = new System.Drawing.Point(14, 15);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(68, 182);
			this.panel1.TabIndex = 0;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::elnono.Properties.Resources.elnono_logo_vert;
			this.pictureBox1.Location = new System.Drawing.Point(3, 5);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(60, 170);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox1.TabIndex = 11;
			this.pictureBox1.TabStop = false;
			// 
			// neverShowAgain
			// 
			this.neverShowAgain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.neverShowAgain.Location = new System.Drawing.Point(15, 580);
			this.neverShowAgain.Name = "neverShowAgain";
			this.neverShowAgain.Size = new System.Drawing.Size(271, 31);
			this.neverShowAgain.TabIndex = 4;
			this.neverShowAgain.Text = "I no longer want to be linked to {0}.";
			this.neverShowAgain.UseVisualStyleBackColor = true;
			this.neverShowAgain.CheckedChanged += new System.EventHandler(this.neverShowAgain_CheckedChanged);
			// 
			// AutoSetup
			// 
			this.AcceptButton = this.btnNext;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(546, 618);
			this.Controls.Add(this.neverShowAgain);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.pnlFinish);
			this.Controls.Add(this.pnlDataRate);
			this.Controls.Add(this.pnlStart);
			this.Controls.Add(this.panel1);
			this.ForeColor = System.Drawing.Color.WhiteSmoke;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "AutoSetup";
			this.Text = "Channel Setup Wizard";
			this.pnlDataRate.ResumeLayout(false);
			this.pnlDataRate.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.light)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numDataRate)).EndInit();
			this.pnlFinish.ResumeLayout(false);
			this.pnlStart.ResumeLayout(false);
			this.pnlStart.PerformLayout();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
