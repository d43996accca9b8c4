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
		static readonly Assembly Main = Assembly.Load("IPSurveillance");

		[Theory]
		[InlineData("IPSurveillance.ISResource")]
		[InlineData("IPSurveillance.CameraSetting.CamSettingsResource")]
		public void EveryDeclaredStringHasAText(string typeName)
		{
			Type t = Main.GetType(typeName, true);
			int n = 0;
			foreach (PropertyInfo p in t.GetProperties(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
			{
				if (p.PropertyType != typeof(string)) continue;
				Assert.False(string.IsNullOrEmpty((string)p.GetValue(null)), p.Name);
				n++;
			}
			Assert.True(n > 0);
		}

		[Fact]
		public void ImagesIconsAndImageListsLoad()
		{
			foreach (PropertyInfo p in Main.GetType("IPSurveillance.Properties.Resources", true).GetProperties(BindingFlags.Static | BindingFlags.NonPublic))
				if (p.PropertyType == typeof(Bitmap)) Assert.NotNull(p.GetValue(null));
			foreach (string res in Main.GetManifestResourceNames())
			{
				ResourceSet set = new ResourceManager(res.Replace(".resources", ""), Main).GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, true);
				foreach (DictionaryEntry e in set)
				{
					Assert.NotNull(e.Value);
					ImageListStreamer s = e.Value as ImageListStreamer;
					if (s == null) continue;
					ImageList il = new ImageList();
					il.ImageStream = s;
					Assert.True(il.Images.Count > 0, res + " " + e.Key);
				}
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
