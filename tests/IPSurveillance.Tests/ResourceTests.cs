/*
 * Checks that resources built into the IPSurveillance, ZalleRix and ZalviTec assemblies load at
 * run time. It covers the string properties of the named resource classes, the bitmaps of each
 * Properties.Resources class, every entry of each embedded .resources set, two controls shown on a
 * form, and cursor files copied beside the program.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Xunit;

namespace IPSurveillance.Tests
{
	public class ResourceTests
	{
		[Theory]
		[InlineData("IPSurveillance", "IPSurveillance.ISResource")]
		[InlineData("IPSurveillance", "IPSurveillance.CameraSetting.CamSettingsResource")]
		[InlineData("ZalleRix", "ZalleRix.CamSettingLibResource")]
		[InlineData("ZalviTec", "ZalviTec.SchedulerSetResource")]
		public void EveryDeclaredStringHasAText(string assembly, string typeName)
		{
			Type t = Assembly.Load(assembly).GetType(typeName, true);
			int n = 0;
			// Static properties are read at both access levels, and non-string properties are
			// skipped.
			foreach (PropertyInfo p in t.GetProperties(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
			{
				if (p.PropertyType != typeof(string)) continue;
				Assert.False(string.IsNullOrEmpty((string)p.GetValue(null)), p.Name);
				n++;
			}
			// Guards against a class with no string properties passing without checking anything.
			Assert.True(n > 0);
		}

		[Theory]
		[InlineData("IPSurveillance")]
		[InlineData("ZalleRix")]
		[InlineData("ZalviTec")]
		public void ImagesIconsAndImageListsLoad(string assembly)
		{
			Assembly asm = Assembly.Load(assembly);
			Type props = asm.GetType(assembly + ".Properties.Resources");
			// An assembly without a Properties.Resources class skips the bitmap check and only
			// scans its manifest resources.
			if (props != null)
				foreach (PropertyInfo p in props.GetProperties(BindingFlags.Static | BindingFlags.NonPublic))
					if (p.PropertyType == typeof(Bitmap)) Assert.NotNull(p.GetValue(null));
			foreach (string res in asm.GetManifestResourceNames())
			{
				if (!res.EndsWith(".resources")) continue;
				// Length - 10 strips the ten-character ".resources" suffix to get the base name
				// ResourceManager expects, e.g. "X.Form1.resources" becomes "X.Form1". The
				// invariant culture with create and tryParents set reads the neutral set.
				ResourceSet set = new ResourceManager(res.Substring(0, res.Length - 10), asm).GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, true);
				foreach (DictionaryEntry e in set)
				{
					Assert.NotNull(e.Value);
					ImageListStreamer s = e.Value as ImageListStreamer;
					if (s == null) continue;
					// Setting ImageStream makes the ImageList take its images from the streamer,
					// which must hold at least one.
					ImageList il = new ImageList();
					il.ImageStream = s;
					Assert.True(il.Images.Count > 0, res + " " + e.Key);
				}
			}
		}

		[Fact]
		public void FormsAndControlsShowWithTheirResources()
		{
			foreach (Control c in new Control[] { new ZalviTec.FormatScheduler(), new ZalleRix.NoneSetting.MelralinLanCamFileManager.CtrlLanCamFileManager() })
				using (Form f = new Form())
				{
					f.Controls.Add(c);
					f.Show();
					// DoEvents lets the pending show and layout messages run before Visible is
					// checked.
					Application.DoEvents();
					Assert.True(c.Visible);
				}
		}

		[Fact]
		public void CursorsBesideTheProgramLoad()
		{
			string dir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Cursors");
			foreach (string name in new string[] { "H_NW.CUR", "PALETTE.CUR" })
				using (Cursor c = new Cursor(System.IO.Path.Combine(dir, name)))
					Assert.Equal(new Size(32, 32), c.Size);
		}
	}
}
