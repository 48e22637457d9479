/*
 * Serializable list of the image files belonging to one action.
 */
using System;
using System.Collections.Generic;

namespace ER.Shared.Settings.Remote
{
	[Serializable]
	public class CActionImagesList : List<CActionImageDesc>
	{
	}
}
