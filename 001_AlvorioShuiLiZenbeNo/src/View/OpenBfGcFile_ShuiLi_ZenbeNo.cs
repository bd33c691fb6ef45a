using System.Windows;
using Alvorio.WPF.ShuiLi.View;

namespace Alvorio.ShuiLi.ZenbeNo.View
{
	public class OpenBfGcFile_ShuiLi_ZenbeNo : OpenBfGcFile
	{
		/// <summary>
		/// Empty override with no base call, so clicking the project-select button in this edition
		/// does nothing.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void btnXzGc_Click(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Empty override with no base call, so the save button is disabled in effect.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void btnLSave_Click(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Only the implicit base constructor runs.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public OpenBfGcFile_ShuiLi_ZenbeNo()
		{
		}
	}
}
