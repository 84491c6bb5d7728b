/*
 * Static date helpers: one converts a millisecond count from the Unix epoch to local time, and the
 * others compare calendar days through DateTime.Date, which ignores the time of day.
 */
using System;


namespace MelvaLio.Commom
{
    public class DateTimeUtils
    {
        public DateTimeUtils()
        { 
        
        }

        public static DateTime GetJavalLongTimeToDateTime(long time)
        {
            long longTime = Convert.ToInt64(time);
            // Milliseconds × 10000 gives ticks from the epoch, and adding Now − UtcNow shifts the
            // result to local time, so 0 in a UTC+8 zone yields the epoch plus 8 hours. The
            // returned Kind is Unspecified.
            long lTime = new DateTime(1970, 1, 1).Ticks + longTime * 10000 + (DateTime.Now.Ticks - DateTime.UtcNow.Ticks);
            DateTime dt = new DateTime(lTime);
            return dt;
        }

        /// <summary>
        /// 比较是否当天时间
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool IsSameDay(DateTime dt)
        {
            return DateTime.Now.Date == dt.Date;
        }

        /// <summary>
        /// 比较两个时间点是否在同一天
        /// </summary>
        /// <param name="beginDateTime"></param>
        /// <param name="endDateTime"></param>
        /// <returns></returns>
        public static bool IsSameDay(DateTime beginDateTime,DateTime endDateTime)
        {
            return beginDateTime.Date == endDateTime.Date;
        }

        /// <summary>
        /// 获取当前小时
        /// </summary>
        /// <returns></returns>
        public static int GetCurrentDateHour()
        {
            return DateTime.Now.Hour;
        }
    }
}
