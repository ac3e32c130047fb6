// Stand-in for the maker's date utilities, which are not part of this project.
namespace EVBERO.Utilities
{
    public static class DateUtils
    {
        /// <summary>
        /// Formats tried on a date: a plain ISO date, and the invariant text of a date-time that Json.NET has already parsed.
        /// </summary>
        public static readonly string[] DATE_FORMATS = { "yyyy-MM-dd", "MM/dd/yyyy HH:mm:ss" };
    }
}
