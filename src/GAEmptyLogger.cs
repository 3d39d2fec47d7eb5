/*
 * Logger whose every method ignores its arguments, so analytics logging through it produces no
 * output at all.
 */
using UnityEngine;


public class GAEmptyLogger : IGALogger
{
    public GAEmptyLogger()
    {

    }

    public void log(string data)
    {
    }

    public void logStartRequest(string url)
    {
    }

    public void logSuccessfulRequest(string url)
    {
    }

    public void logFailedRequest(string url, string error)
    {
    }
}
