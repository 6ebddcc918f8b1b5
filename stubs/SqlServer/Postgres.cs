// The one place that says where the private PostgreSQL behind the SQL Server stand-in is reached:
// the stand-in and the tests read it here, and start.sh takes its socket folder and database from it.
static class Postgres
{
    public const string ConnectionString = "Host=/tmp/importwellboreraw-pg;Database=vNextDW_TXWellBoreRaw;Username=postgres";
}
