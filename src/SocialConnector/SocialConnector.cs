/*
 * The shorter Share overloads pass null for the URL and texture URL to the three-argument form.
 */
namespace SocialConnector
{
	public class SocialConnector
	{
		public static void Share(string text)
		{
			Share(text, null, null);
		}

		public static void Share(string text, string url)
		{
			Share(text, url, null);
		}

		public static void Share(string text, string url, string textureUrl)
		{
		}
	}
}
