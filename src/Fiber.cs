using System;
using System.Threading;

namespace Fibers {
  // A coroutine on a CLR thread of its own, taking turns with whoever resumes it.
  public abstract class Fiber : IDisposable {
    SemaphoreSlim toFiber = new SemaphoreSlim(0), toCaller = new SemaphoreSlim(0);
    Thread thread;
    object value;

    protected Fiber() {
      thread = new Thread(() => {
        try {
          toFiber.Wait();
          Run();
        } catch (ThreadInterruptedException) {
        }
        toCaller.Release();
      });
      thread.Start();
    }

    protected abstract void Run();

    public object Resume() {
      toFiber.Release();
      toCaller.Wait();
      return value;
    }

    protected void Yield(object value) {
      this.value = value;
      toCaller.Release();
      toFiber.Wait();
    }

    // Interrupting the parked thread unwinds Run.
    public void Dispose() {
      thread.Interrupt();
      thread.Join();
    }
  }
}
