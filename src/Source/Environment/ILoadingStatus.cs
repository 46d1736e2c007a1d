/*
 * Reports whether room loading has finished, and registers a completion callback that returns a
 * disposable.
 */
using System;

namespace Velletra.HoloScript.Environment
{
  public interface ILoadingStatus
  {
    bool IsRoomLoadComplete { get; }
    IDisposable OnRoomLoadingComplete(Action callme);
  }
}
