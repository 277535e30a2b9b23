namespace OrionMobileWinMobile.Events
{
    //Типы событий получаемых из журнала OPS
    public enum EventTypeChoice
    {
        Alarm = 1,
        Fault = 2,
        /// <summary>
        /// Both is 3, the sum of Alarm and Fault; All stands apart.
        /// </summary>
        Both = 1 + 2,
        All = 10
    }
}
