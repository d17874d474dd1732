using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;

namespace Common
{
//this class designed only for serialization!

[Serializable]
[DataContract]
public class EveryDayManager
{
	/// <summary>
	/// Times are whole seconds since device boot, so a restart sets them back and they must be
	/// corrected.
	/// </summary>
	public const int Second = 1;
	public const int Minute = 60;
	public const int Hour = Minute * 60;
    public const int Day = Hour * 24;
	//forget after 20 days
    public const int OldTime = 20 * Day;

	[DataMember]
	private int _beforeRestartValue;
	public int CheatCorrection;
	[DataMember]
	public List<int> SessionTimes = new List<int>();

	public EveryDayManager()
	{		
        // A new manager always starts with one session time, so lookups by index have an entry.
        SessionTimes.Add(CurrentTime);
	}

	/// <summary>
	/// A date later than the last saved time is treated as from before a restart and moved back by
	/// the saved offset.
	/// </summary>
	public int DaysFromTime(int oldDate) //date in seconds
    {
		//if possible device restart somewhere
        if (LastSavedTime < oldDate)
        {
            oldDate -= _beforeRestartValue;
        }
        return DaysFromTime(oldDate, LastSavedTime);
    }
    private int DaysFromTime (int oldDate, int newDate)//dates in seconds
	{
		// Counts calendar-day boundaries, not 24-hour spans: 86399 and 86400 seconds are one day
		// apart.
		return (int)Math.Floor((double)newDate / Day) - (int)Math.Floor((double)oldDate / Day);
	}

	private bool IsPlayDayBefore(int time)//time in seconds
    {
        return SessionTimes.FindIndex(savedTime => DaysFromTime(savedTime, time) == 1) != -1;
    }

    private int CurrentTime//in seconds
    {
        get
		{
			//time since last boot in seconds
			int seconds = (Environment.TickCount / 1000) + CheatCorrection;

			//handle overflow in secons. Seconds overflowed can be less than savedLastTimeInSeconds but part of the date are days;
			if (seconds < 0)
			{
				// 2147483 is int.MaxValue divided by 1000, so a wrapped tick count is brought back
				// into the positive seconds range.
				seconds += 2147483;
			}

			TryCorrectTimeAfterRestart(seconds);			
			return seconds;
		}
    }

	public int PlayDaysInARow
	{
		get
		{
		    // Walks back while each session has another session on the day before, to find where
		    // the streak starts.
		    int i = SessionTimes.Count - 1;
			//search from end of history when player didn't play
			while ( i >= 0 && IsPlayDayBefore(SessionTimes[i])) i--;
			// For example, sessions on days 3, 4 and 5 with the last save on day 5 give 5 - 3 + 1
			// = 3 days.
			return DaysFromTime(SessionTimes[i]) + 1; //first interval not fully measured
		}
	}

    public void CheckPlayTime()
	{
        // Adding the current time can first shift the older times down when a restart is detected.
        SessionTimes.Add(CurrentTime);
        CleanOldTimes();
	}

    //предназначен для сокращения памяти, но оказывается что удаление сохранённых дат лишает местоположения дат смысла
    //к сожалению если не удалять слишком старые даты, логгинные каждый день, то загрузка происходит медленно из-за большого документа, поэтому приходится сжимать историю
    private void CleanOldTimes()
    {
        //hold only saved during last 20 days
        SessionTimes.RemoveAll(time => DaysFromTime(time) > OldTime / Day);

        //always should be at least one SaveTime (represent today)
        if (SessionTimes.Count == 0)
        {
            SessionTimes.Add(CurrentTime);
        }
    }

	public int LastSavedTime
	{
		get 
		{
			//if somewhy there are no save times - add it
			if (SessionTimes.Count == 0) SessionTimes.Add(CurrentTime);
            return SessionTimes[SessionTimes.Count - 1];
		}
	}

    //device might be restarted. I see no way to recognize this. But if time is going negative when device restarted
    //the difficult case is when device restarted and Environment.TickCount is greater than when process was started
	private void TryCorrectTimeAfterRestart(int currentTime)
    {
        //always should be at least one SaveTime (represent today)
        if (SessionTimes.Count == 0)
        {
            SessionTimes.Add(currentTime);
        }

        var lastSaveTime = SessionTimes[SessionTimes.Count - 1];

        if (lastSaveTime <= currentTime)
        {
            return;
        }

        //новое время меньше последнего - скорей всего пользователь перезагружал устройство. Сохраняем рабочий интервал и подгоняем старые даты
        Debug.LogWarning("new time is older than old time. Probably device was restarted");
        // The old last time becomes the offset, so the older times go to zero or below and keep
        // their gaps from the new time.
        _beforeRestartValue = lastSaveTime;
        for (int i = 0; i < SessionTimes.Count; i++)
        {
            SessionTimes[i] -= _beforeRestartValue;
        }

    }
}
}
