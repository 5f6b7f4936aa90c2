using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Runs one action on a task and exposes its outcome through flags, so callers poll Done from a
/// frame loop instead of awaiting.
/// </summary>
public class NetworkTask
{
    /// <summary>
    /// Delegate used for make an action while loading application.
    /// </summary>
    public delegate void ConnexionTaskAction();

    /// <summary>
    /// Task refference.
    /// </summary>
    private Task task;

    /// <summary>
    /// Delegate method used to make an action while loading application.
    /// </summary>
    private ConnexionTaskAction action;

    /// <summary>
    /// Set to true when the task end.
    /// </summary>
    private bool done = false;

    /// <summary>
    /// Set to true when the task do not raise any exception.
    /// </summary>
    private bool success = false;

    /// <summary>
    /// Raised exception message.
    /// </summary>
    private string message = null;

    /// <summary>
    /// Return the done field.
    /// </summary>
    public bool Done { get { return done; } }

    /// <summary>
    /// Return the success field.
    /// </summary>
    public bool Success { get { return success; } }

    /// <summary>
    /// Retrun the message field.
    /// </summary>
    public string Message { get { return message; } }

    /// <summary>
    /// Class constructor. Save the action on a field and create a task object that execute the action end set the done and success field to notify the completion.
    /// </summary>
    /// <param name="action">the action to execute.</param>
    public NetworkTask(ConnexionTaskAction action)
    {
        this.action = action;
        // The task is only created here; nothing runs until Start is called.
        task = new Task(() =>
        {
            try
            {
                action();
                // Set only after action returns, so Success never reads true for a call that
                // threw.
                success = true;
                message = null;
            }
            catch (System.Exception ex)
            {
                success = false;
                message = ex.Message;
            }
            // Written after Success and Message, so those already hold the result when Done turns
            // true.
            done = true;
        });
    }

    /// <summary>
    /// Start the task.
    /// </summary>
    public void Start()
    {
        // Task.Start throws if called a second time on the same task.
        task.Start();
    }
}
