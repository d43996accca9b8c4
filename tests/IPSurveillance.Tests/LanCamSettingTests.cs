using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using IPSurveillance.Devices;
using IPSurveillance.Forms;
using IPSurveillance.LanCamSetting.Controller;
using IPSurveillance.LanCamSetting.Formatter;
using Xunit;

namespace IPSurveillance.Tests
{
	public class LanCamSettingTests
	{
		static T Field<T>(object o, string name)
		{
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
					while (true)
					{
						HttpListenerContext ctx = http.GetContext();
						StringBuilder reply = new StringBuilder();
						foreach (string cmd in ctx.Request.Url.Query.TrimStart('?').Split('&'))
						{
							string[] kv = cmd.Split(new char[] { '=' }, 2);
							string name = Regex.Replace(kv[0] == "paratest" ? kv[1] : kv[0].StartsWith("get") ? kv[0].Substring(3) : kv[0], @"\.\d+$", "");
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
			using (frmLanCamSettingMain form = new frmLanCamSettingMain(new DeviceInfo(1, "G", 1, 1, "127.0.0.1", (short)port, "admin", "pwd",
				"cam", false, false, false, DeviceInfo.DeviceRecordMode.Continuous, false, false, 10, null, DeviceInfo.ConnectMode.LAN, 0,
				false, "", 0, DeviceInfo.PtzProtocolType.RS485, false, false, false)))
			{
				TabControl tabs = Field<TabControl>(form, "tabPages");
				Assert.Equal(new string[] { "Motion", "SD Card", "Account" }, new string[] { tabs.TabPages[0].Text, tabs.TabPages[1].Text, tabs.TabPages[2].Text });
				form.Show();
				Application.DoEvents();
				CtrlSettingMotion page = (CtrlSettingMotion)tabs.TabPages[0].Controls[0];
				page.ControlActive();
				sets.Clear();
				body(form, page, sets);
			}
		}

		// Clicks Apply; the message box it opens is closed as soon as it shows.
		static void Apply(Form form, Control page)
		{
			Timer close = new Timer();
			close.Interval = 200;
			close.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.GetType().DeclaringType == typeof(MessageBox)) { f.Close(); break; }
			};
			close.Start();
			Field<Button>(page, "button1").PerformClick();
			close.Stop();
		}

		[Fact]
		public void MotionPageLoadsTheCamerasValuesAndAppliesAChangedSensitivityAndArea()
		{
			OnMotionPage("", (form, page, sets) =>
			{
				Assert.Equal(1, Field<ComboBox>(page, "comboSense").SelectedIndex);
				Assert.Equal(2, Field<ComboBox>(page, "comboAlarmDuration").SelectedIndex);
				Assert.Equal("300", Field<TextBox>(page, "textX2").Text);
				Assert.True(Field<CheckBox>(page, "chkMotionDetect").Checked);

				Field<ComboBox>(page, "comboSense").SelectedIndex = 2;
				CtrlVideoStreamBox box = Field<CtrlVideoStreamBox>(page, "boxStream");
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
				Assert.Equal("Execution failed.", Field<ErrorProvider>(page, "errorProvider").GetError(Field<ComboBox>(page, "comboSense")));
				Apply(form, page);
				Assert.Equal(new string[] { "motionlevel=0", "motionlevel=0" }, sets.ToArray());
			});
		}

		[Fact]
		public void AdminPasswordFormatterJoinsNameAndPasswordAndNeverReadsOneBack()
		{
			FmtAdminPassword fmt = new FmtAdminPassword("admin");
			Assert.Equal("admin:1234:0", fmt.Convert("1234"));
			Assert.Null(fmt.Reverse("admin:1234:0"));
		}
	}
}
