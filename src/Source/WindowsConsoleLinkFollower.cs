/*
 * Opens web links with the operating system's default handler from a console host, and only logs
 * requests to switch rooms. Only absolute http or https URLs are accepted. Process.Start is tried
 * directly, and if it throws, a platform-specific launcher is used instead.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Velletra.Base.Core;

namespace Velletra.HoloScript.Environment
{
  public class WindowsConsoleLinkFollower : ILinkFollower
  {
    public void OpenSystemUrl(string url)
    {
      if (!IsWebUrl(url))
      {
        DebugOutput.Info("OpenSystemUrl only opens absolute http or https links. Request ignored.");
        return;
      }

      try
      {
        // If this throws, the catch retries per platform. On an OS other than Windows, Linux or
        // macOS, the failure is swallowed and nothing opens.
        Process.Start(url);
      }
      catch
      {
        // hack because of this: https://github.com/dotnet/corefx/issues/10361
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
          Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
        else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
        {
          Process.Start("xdg-open", url);
        }
        else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
        {
          Process.Start("open", url);
        }
      }
    }

    public void ChangeOpenedSpace(string roomId, string promptMsg)
    {
      DebugOutput.Info("Default console ILinkFollower implementation cannot implement ChangeOpenedSpace.");
    }

    private static bool IsWebUrl(string url)
    {
      Uri uri;
      // Rejects surrounding whitespace instead of trimming it: a URL with a trailing space parses
      // after Trim but fails the final equality check.
      return !string.IsNullOrWhiteSpace(url)
        && Uri.TryCreate(url.Trim(), UriKind.Absolute, out uri)
        && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
        && url.Trim() == url;
    }
  }
}
