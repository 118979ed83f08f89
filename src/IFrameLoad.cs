// Names the asset bundles an object needs before its frame is shown.
using System.Collections.Generic;

public interface IFrameLoad
{
	List<string> AssetsToLoad();
}
