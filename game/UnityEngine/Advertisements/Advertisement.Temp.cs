/*
 * Enums naming ad image orientation, image parts, where an image is loaded from, and an ad's show
 * outcome.
 */
namespace UnityEngine.Advertisements {
	public enum ImageOrientation {
		Landscape,
		Portrait
	}

	public enum ImageType {
		Frame,
		Base,
		Close,
		CloseActiveArea
	}

	public enum ImageURLType {
		Local,
		Remote
	}

	public enum ShowResult {
    	Failed,
		Skipped,
		Finished
    }
}
