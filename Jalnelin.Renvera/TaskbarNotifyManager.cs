/*
 * Shows taskbar notices one at a time through one shared manager. A notice added while the timer
 * is idle is shown at once; otherwise it is appended to a first-in, first-out list. Every
 * 30-second tick takes the oldest queued notice and shows it, and each showing starts the timer.
 */
using System.Timers;
using System.Threading;
using System.Collections;

using System.Resources;
using System.Windows.Forms;

namespace Jalnelin.Renvera
{
  public class TaskbarNotifyManager
  {
    
    /// <summary>
    /// One pending notice: its title, its text and the handler passed on to the notice window.
    /// </summary>
    private struct TaskbarNotifymanagerData
    {
      public string title;
      public string message;
      public INotifyTask handler;
    }

    private const int DISPLAY_TIME = 10000;
    private const int TIMER_INTERVAL = 30000;

    /// <summary>
    /// Built once when the type is first used; the private constructor keeps it the only instance.
    /// </summary>
    private static TaskbarNotifyManager _instance = new TaskbarNotifyManager();

    private ResourceManager _rm;
    private ArrayList _notifiers;
    private System.Timers.Timer _timer;
    private TaskbarNotifier _tn;
  

    private TaskbarNotifyManager()
    {
      _notifiers = new ArrayList();
      _tn = new TaskbarNotifier();
      _timer = new System.Timers.Timer( TIMER_INTERVAL );
      // The ticks run on the notice window's thread.
      _timer.SynchronizingObject = _tn;
      _timer.Elapsed += new ElapsedEventHandler( Timer_Tick );
    }

    public static TaskbarNotifyManager Instance
    {
      get 
      {
        return _instance;
      }
    }

    public void AddTask( string title, string message, INotifyTask handler )
    {
      TaskbarNotifymanagerData data = new TaskbarNotifymanagerData();
      data.title = title;
      data.message = message;
      data.handler = handler;

      // An idle timer shows the notice now, which starts the timer; a running one makes it wait in
      // the list.
      if ( _timer.Enabled == false )
      {
        DisplayNotify( data );
      } else {
        _notifiers.Add(data);
      }
    }

    private void StartTimer()
    {
      _timer.Start();
    }

    private void StopTimer()
    {
      _timer.Stop();
    }
    
    private void Timer_Tick( object sender, ElapsedEventArgs e )
    {
      // On an empty list the tick does nothing, and the timer keeps running.
      if ( _notifiers.Count > 0 )
      {
        TaskbarNotifymanagerData data = (TaskbarNotifymanagerData)_notifiers[0];
        _notifiers.RemoveAt(0);
        DisplayNotify( data );
      } 

    }

    private void DisplayNotify( TaskbarNotifymanagerData data )
    {
      _tn.Show( data.title, data.message, data.handler, 500, DISPLAY_TIME, 500 );
      StartTimer();
    }
  }
}
