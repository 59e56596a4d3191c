/// <summary>
/// How a request ended. Message delivers a reply as Success; the callbacks test for it under
/// the other names too (OK, TimeOk, TimeSucceed, Response, END, Message), which are the same value.
/// </summary>
public enum TimeCode
{
    Success = 0,
    OK = Success,
    TimeOk = Success,
    TimeSucceed = Success,
    Response = Success,
    END = Success,
    Message = Success,
    TimeDelay = 1,
    TimeOut = 2,
    NoNetwork = 3,
    NoServer = 4,
}
