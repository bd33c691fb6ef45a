/*
 * Declares a two-member enum; with default numbering, 招标 is 0 and 投标 is 1.
 */
namespace Alvorio.ShuiLi.ZenbeNo.ViewModel.Main
{
	public enum EnumGclx_Gcxx
	{
		招标,
		投标
	}
}
