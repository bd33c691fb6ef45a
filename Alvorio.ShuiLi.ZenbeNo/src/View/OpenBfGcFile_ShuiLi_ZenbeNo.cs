/*
 * Derives from OpenBfGcFile and overrides its two click handlers with empty bodies, so neither
 * handler runs the base class's code.
 */
using System.Windows;
using Alvorio.WPF.ShuiLi.View;

namespace Alvorio.ShuiLi.ZenbeNo.View
{
	public class OpenBfGcFile_ShuiLi_ZenbeNo : OpenBfGcFile
	{
		public override void btnXzGc_Click(object sender, RoutedEventArgs e)
		{
		}

		public override void btnLSave_Click(object sender, RoutedEventArgs e)
		{
		}

		public OpenBfGcFile_ShuiLi_ZenbeNo()
		{
		}
	}
}
