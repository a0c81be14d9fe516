/*
 * Reads integer settings by name from a preferences table, binding the name as a command parameter
 * rather than concatenating it into the SQL. The caller supplies the open connection and keeps it;
 * errors are reported to the game manager rather than thrown.
 */
using System;
using System.Data;
using System.Data.Common;
using UnityEngine;

public class EinsteinOldPrefsDAO
{
    public static readonly string TABLE_NAME = "preferences";

    private readonly EinsteinGameManager einsteinGame;

    public EinsteinOldPrefsDAO(EinsteinGameManager einsteinGame)
    {
        this.einsteinGame = einsteinGame;
    }

    public int GetValueInt(IDbConnection conn, string prefName, int defaultVal)
    {
        // defaultVal is returned unchanged when no row matches or the query fails; with several
        // matching rows only the first row's value is used.
        int intReturn = defaultVal;

        IDbCommand cmd = null;
        IDataReader rs = null;

        try
        {
            cmd = conn.CreateCommand();
            cmd.CommandText = "SELECT pref_value_int FROM " + TABLE_NAME + " WHERE pref_name = @prefName ; ";
            IDbDataParameter prefNameParam = cmd.CreateParameter();
            prefNameParam.ParameterName = "@prefName";
            // A null name is sent as an empty string, so the parameter always carries a value.
            prefNameParam.Value = prefName ?? string.Empty;
            cmd.Parameters.Add(prefNameParam);
            rs = cmd.ExecuteReader();

            if (rs.Read())
            {
                intReturn = rs.GetInt32(0);
            }

        }
        catch (Exception e)
        {

            einsteinGame.ReportError("DB_EXCEPT_OLD_GET_PREF_INT", e);

        }
        finally
        {
            try
            {
                if (rs != null)
                {
                    rs.Close();
                    rs = null;
                }
            }
            catch (Exception) { }
            try
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
            }
            catch (Exception) { }
        }

        return intReturn;
    }

}
