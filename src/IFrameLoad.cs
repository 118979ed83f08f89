using System.Collections.Generic;

/// <summary>
/// Names the asset bundles an object needs before its frame is shown.
/// </summary>
public interface IFrameLoad
{
	List<string> AssetsToLoad();
}
