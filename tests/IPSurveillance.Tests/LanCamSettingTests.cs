using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using IPSurveillance.Devices;
using IPSurveillance.Forms;
using IPSurveillance.LanCamSetting.Controller;
using IPSurveillance.LanCamSetting.Formatter;
using Xunit;
using ZalleRix.NoneSetting.MelralinLanCamFileManager;

namespace IPSurveillance.Tests
{
	public class LanCamSettingTests
	{
		static T Field<T>(object o, string name)
		{
			// GetField on a derived type does not return private fields declared on a base class.
			// The search therefore walks up the hierarchy and throws MissingFieldException if no
			// type has the field.
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null) return (T)f.GetValue(o);
			}
			throw new MissingFieldException(name);
		}

		static void Call(object o, string name, params object[] args)
		{
			o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
		}

		// A camera on 127.0.0.1 answering command.cgi: paratest=X, getX and bare X read a setting, X=v stores it.
		static HttpListener Camera(Dictionary<string, string> settings, List<string> sets, out int port)
		{
			// The device port is a short: one under 32768 that is free.
			HttpListener http = null;
			// The start port is between 20000 and 29999, and each failed Start moves to the next
			// port. The break leaves the loop before the increment, so port is the one the
			// listener holds.
			for (port = 20000 + new Random().Next(10000); http == null; port++)
			{
				try
				{
					http = new HttpListener();
					http.Prefixes.Add("http://127.0.0.1:" + port + "/");
					http.Start();
					break;
				}
				catch (HttpListenerException) { http = null; }
			}
			Task.Run(() =>
			{
				try
				{
					// Serves requests until the listener is disposed at the end of the test.
					// GetContext then throws, and the catch ends the task.
					while (true)
					{
						HttpListenerContext ctx = http.GetContext();
						StringBuilder reply = new StringBuilder();
						foreach (string cmd in ctx.Request.Url.Query.TrimStart('?').Split('&'))
						{
							string[] kv = cmd.Split(new char[] { '=' }, 2);
							// The setting name is the paratest value, the key after get, or the
							// key itself, with any trailing dot and digits removed. For example,
							// getfoo.2 reads foo.
							string name = Regex.Replace(kv[0] == "paratest" ? kv[1] : kv[0].StartsWith("get") ? kv[0].Substring(3) : kv[0], @"\.\d+$", "");
							// Writes are logged under a lock, since the test thread reads the
							// list. They are answered NG only for the key named by
							// settings["reject"].
							if (kv.Length == 2 && kv[0] != "paratest" && !kv[0].StartsWith("get"))
							{
								lock (sets) sets.Add(cmd);
								reply.Append((kv[0] == settings["reject"] ? "NG " : "OK ") + kv[0] + "\n");
							}
							else
								reply.Append(settings.ContainsKey(name) ? "OK " + kv[0] + "=" + settings[name] + "\n" : "NS " + kv[0] + "\n");
						}
						byte[] data = Encoding.ASCII.GetBytes(reply.ToString());
						ctx.Response.ContentType = "text/html";
						ctx.Response.ContentLength64 = data.Length;
						ctx.Response.OutputStream.Write(data, 0, data.Length);
						ctx.Response.Close();
					}
				}
				catch (Exception) { }
			});
			return http;
		}

		static DeviceInfo Device(int port, string password)
		{
			// The port is cast to short, which is why Camera keeps it under 32768.
			return new DeviceInfo(1, "G", 1, 1, "127.0.0.1", (short)port, "admin", password,
				"cam", false, false, false, DeviceInfo.DeviceRecordMode.Continuous, false, false, 10, null, DeviceInfo.ConnectMode.LAN, 0,
				false, "", 0, DeviceInfo.PtzProtocolType.RS485, false, false, false);
		}

		// Opens the settings dialog on a camera with the motion page's values; the page is loaded.
		static void OnMotionPage(string reject, Action<Form, CtrlSettingMotion, List<string>> body)
		{
			Dictionary<string, string> s = new Dictionary<string, string>();
			foreach (string kv in new string[] { "machinecode=5678", "supportmotion=1", "motionname.all=Low;Normal;High",
				"supportwireless=0", "supportsd=1", "maxpwdlen=8", "motionenable=1", "motionsensitivity=1", "alarmduration=2",
				"motionx1=010", "motiony1=020", "motionx2=300", "motiony2=200", "motionblock=000000000000000000000000" })
				s[kv.Split('=')[0]] = kv.Split('=')[1];
			s["reject"] = reject;
			List<string> sets = new List<string>();
			int port;
			using (HttpListener http = Camera(s, sets, out port))
			using (frmLanCamSettingMain form = new frmLanCamSettingMain(Device(port, "pwd")))
			{
				TabControl tabs = Field<TabControl>(form, "tabPages");
				Assert.Equal(new string[] { "Motion", "SD Card", "Account" }, new string[] { tabs.TabPages[0].Text, tabs.TabPages[1].Text, tabs.TabPages[2].Text });
				form.Show();
				Application.DoEvents();
				CtrlSettingMotion page = (CtrlSettingMotion)tabs.TabPages[0].Controls[0];
				page.ControlActive();
				// ControlActive loads the page's values. Clearing the log afterwards leaves only
				// the writes the body causes.
				sets.Clear();
				body(form, page, sets);
			}
		}

		// Clicks Apply; the message boxes it opens are answered Yes/OK as soon as they show.
		static void Apply(Form form, Control page)
		{
			Answering(null, () => Field<Button>(page, "button1").PerformClick());
		}

		// Runs the action while a timer answers message boxes with Yes/OK and a file dialog with the name given.
		internal static void Answering(string saveAs, Action action)
		{
			Timer answer = new Timer();
			answer.Interval = 200;
			// A Windows Forms timer ticks on the UI thread, and modal dialogs pump messages. The
			// tick therefore runs while action is still blocked inside them.
			answer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.GetType().DeclaringType == typeof(MessageBox))
					{
						foreach (Control b in f.Controls)
							if (b is Button && (b.Text.Replace("&", "") == "Yes" || b.Text.Replace("&", "") == "OK")) { ((Button)b).PerformClick(); break; }
						break;
					}
					else if (f.GetType().DeclaringType == typeof(CommonDialog))
					{
						// File dialogs are found through their private owner field. They are
						// answered by typing saveAs into the name box and clicking the open/save
						// button.
						FileDialog dialog = Field<FileDialog>(f, "owner");
						Field<ComboBox>(dialog, "fileNameComboBox").Text = saveAs;
						Field<Button>(dialog, "openSaveButton").PerformClick();
						break;
					}
			};
			answer.Start();
			action();
			answer.Stop();
		}

		[Fact]
		public void MotionPageLoadsTheCamerasValuesAndAppliesAChangedSensitivityAndArea()
		{
			OnMotionPage("", (form, page, sets) =>
			{
				// Sensitivity index 1 and duration index 2 match motionsensitivity=1 and
				// alarmduration=2.
				Assert.Equal(1, Field<ComboBox>(page, "comboSense").SelectedIndex);
				Assert.Equal(2, Field<ComboBox>(page, "comboAlarmDuration").SelectedIndex);
				Assert.Equal("300", Field<TextBox>(page, "textX2").Text);
				Assert.True(Field<CheckBox>(page, "chkMotionDetect").Checked);

				Field<ComboBox>(page, "comboSense").SelectedIndex = 2;
				CtrlVideoStreamBox box = Field<CtrlVideoStreamBox>(page, "boxStream");
				// A drag from (0, 0) to (174, 120) on the stream box sets the area to (0, 0)-(360,
				// 240). Apply sends it as motionxy with three digits per coordinate, and sorting
				// makes the check independent of send order.
				Call(box, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
				Call(box, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 174, 120, 0));
				Call(box, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 174, 120, 0));
				Assert.Equal("360", Field<TextBox>(page, "textX2").Text);
				Apply(form, page);
				sets.Sort();
				Assert.Equal(new string[] { "motionlevel=2", "motionxy=000000360240" }, sets.ToArray());
				// Applied values are the new baseline: nothing is sent again.
				sets.Clear();
				Apply(form, page);
				Assert.Empty(sets);
			});
		}

		[Fact]
		public void AValueTheCameraRejectsIsMarkedAndSentAgainOnTheNextApply()
		{
			OnMotionPage("motionlevel", (form, page, sets) =>
			{
				Field<ComboBox>(page, "comboSense").SelectedIndex = 0;
				Apply(form, page);
				// The rejected key marks its control with the error and stays pending, so the
				// second Apply sends motionlevel=0 again.
				Assert.Equal("Execution failed.", Field<ErrorProvider>(page, "errorProvider").GetError(Field<ComboBox>(page, "comboSense")));
				Apply(form, page);
				Assert.Equal(new string[] { "motionlevel=0", "motionlevel=0" }, sets.ToArray());
			});
		}

		static string Command(CameraSimHost sim, string query)
		{
			WebClient web = new WebClient();
			// Requests carry Basic authentication with the sim's user and password.
			web.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(CameraSimHost.User + ":" + CameraSimHost.Password));
			return web.DownloadString(sim.Url("/melralin-cgi/command.cgi?" + query));
		}

		// Opens the settings dialog on the camera stand-in at the page given.
		static void OnSimPage(CameraSimHost sim, int index, Action<Form, Control> body)
		{
			using (frmLanCamSettingMain form = new frmLanCamSettingMain(Device(sim.Port, CameraSimHost.Password)))
			{
				TabControl tabs = Field<TabControl>(form, "tabPages");
				form.Show();
				// Selecting the tab before DoEvents lets the page load its values.
				tabs.SelectedIndex = index;
				Application.DoEvents();
				body(form, tabs.TabPages[index].Controls[0]);
			}
		}

		[Fact]
		public void WirelessPageAppliesAChangedEssid()
		{
			using (CameraSimHost sim = new CameraSimHost())
			{
				// wlinsert=1 is sent before the dialog opens; the wireless page must then show
				// camsim.
				Command(sim, "wlinsert=1");
				OnSimPage(sim, 1, (form, page) =>
				{
					TextBox essid = Field<TextBox>((CtrlSettingWireless)page, "textEssid");
					Assert.Equal("camsim", essid.Text);
					essid.Text = "lobby";
					Apply(form, page);
					Assert.Equal("OK getwlessid=lobby\n", Command(sim, "getwlessid"));
				});
			}
		}

		[Fact]
		public void FileManagerListsTheCardsAlarmDownloadsItsPicturesAndDeletesIt()
		{
			using (CameraSimHost sim = new CameraSimHost())
			{
				// The alarm request makes the sim write ALM0001.TAG to its sd folder. The loop
				// waits up to ten seconds for that file.
				new WebClient().DownloadString(sim.Url("/sim/alarm?motion=1"));
				string sd = Path.Combine(Field<string>(sim, "folder"), "sd"), tagFile = Path.Combine(sd, "ALM0001.TAG");
				for (int i = 0; i < 100 && !File.Exists(tagFile); i++)
					Thread.Sleep(100);
				OnSimPage(sim, 2, (form, page) =>
				{
					CtrlLanCamFileManager fm = Field<CtrlLanCamFileManager>((CtrlSettingSDCard)page, "lanCamFM");
					TreeView tree = Field<TreeView>(fm, "treeFileList");
					Assert.Equal(new string[] { "ALM0001.TAG" }, new string[] { tree.Nodes[0].Nodes[0].Text });
					TreeNode tag = tree.SelectedNode = tree.Nodes[0].Nodes[0];
					// The tag's three pictures are its child nodes.
					Assert.Equal(3, tag.Nodes.Count);

					string target = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "ALM0001.TAG");
					// Saving to a path named after the tag writes its pictures into a folder at
					// that path. Each one is compared byte for byte with the card's copy.
					Answering(target, () => Field<Button>(fm, "btnSave").PerformClick());
					foreach (TreeNode pic in tag.Nodes)
						Assert.Equal(File.ReadAllBytes(Path.Combine(sd, pic.Text)), File.ReadAllBytes(Path.Combine(target, pic.Text)));
					Directory.Delete(Path.GetDirectoryName(target), true);

					// Deleting after confirmation removes both the tag file and its tree node.
					Answering(null, () => Field<Button>(fm, "btnDelete").PerformClick());
					Assert.False(File.Exists(tagFile));
					Assert.Empty(tree.Nodes[0].Nodes);
				});
			}
		}

		[Fact]
		public void AdminPasswordFormatterJoinsNameAndPasswordAndNeverReadsOneBack()
		{
			FmtAdminPassword fmt = new FmtAdminPassword("admin");
			// Convert joins the user, the password and a trailing 0 with colons. Reverse gives
			// null even for a string Convert produced.
			Assert.Equal("admin:1234:0", fmt.Convert("1234"));
			Assert.Null(fmt.Reverse("admin:1234:0"));
		}
	}
}
