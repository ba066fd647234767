/*
 * Contract for reading a loaded custom native template ad: its template id, its image assets as
 * bytes and its text assets by key. It also reports clicks and impressions. Images are kept apart
 * from text, since the list of asset names leaves them out.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    public interface ICustomNativeTemplateClient
    {
        // Gets the template id to indetify the Custom Native Template.
        string GetTemplateId();

        // Gets the assset for the key as byte[] if it is an image, otherwise null
        byte[] GetImageByteArray(string key);

        // Gets all available asset names excluding images.
        List<string> GetAvailableAssetNames();

        // Gets the asset for the key as string if it is a string, otherwise null
        string GetText(string key);

        // Programmatically performs a click on the native ad.
        void PerformClick(string assetName);

        // Records an impression on the native ad.
        void RecordImpression();
    }
}
