namespace AlnoNor.ETL.Shared
{
    public static class SQLHelpers
    {
        /// <summary>
        /// Returns the value as a T-SQL string literal: in single quotes, with each quote inside
        /// doubled. An empty string gives '' (never NULL).
        /// </summary>
        public static string FormatSqlString(string value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }
    }
}
