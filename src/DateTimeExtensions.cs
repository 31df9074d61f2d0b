namespace DebtorCreditMax.Data
{
    using System;

    public static class DateTimeExtensions
    {
        /// <summary>
        /// Adds the given number of working days, Monday to Friday, skipping Saturdays and Sundays.
        /// </summary>
        public static DateTime AddWorkdays(this DateTime date, int workdays)
        {
            while (workdays > 0)
            {
                date = date.AddDays(1);
                if (date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday)
                    workdays--;
            }
            return date;
        }
    }
}
