/*
 * Stores the dynamic database's schema version as a single row in its own table. CreateTable
 * builds the table and seeds it with the expected version, SetDatabaseVersion replaces whatever
 * rows exist with one new row, and GetDatabaseVersion reads the value back. All three work on an
 * open connection supplied by the caller and do not close it. GetDatabaseVersion reports failures
 * to the game manager instead of throwing, while the create and set methods let exceptions reach
 * the caller.
 */
using System;
using System.Data;
using System.Data.Common;
using UnityEngine;

public class EinsteinDatabaseVersionDAO
{
    public static readonly string TABLE_NAME = "dynamic_db_ver";

    private readonly EinsteinGameManager einsteinGame;

    public EinsteinDatabaseVersionDAO(EinsteinGameManager einsteinGame)
    {
        this.einsteinGame = einsteinGame;
    }

    public void CreateTable(IDbConnection conn)
    {
        string createTableStr = "CREATE TABLE " + TABLE_NAME + " (" + "_id INTEGER PRIMARY KEY, " + "db_version INTEGER " + ")";
        IDbCommand cmd = conn.CreateCommand();
        cmd.CommandText = createTableStr;
        cmd.ExecuteNonQuery();
        // Insertamos los valores por defecto
        DatabaseValuePair valuesToInsert = new DatabaseValuePair();
        valuesToInsert.put("db_version", EinsteinDatabaseManager.EXPECTED_DYN_DATABASE_VERSION);
        // The command object is reused for the seed insert, so a freshly created table starts with
        // EXPECTED_DYN_DATABASE_VERSION instead of being empty.
        cmd.CommandText = "INSERT INTO " + TABLE_NAME + " (" + valuesToInsert.getColumns() + ") VALUES (" + valuesToInsert.getValues() + ") ";
        cmd.ExecuteNonQuery();
        cmd.Dispose();
        cmd = null;
    }

    public void SetDatabaseVersion(IDbConnection conn, int newVersion)
    {
        IDbCommand cmd = conn.CreateCommand();

        // Deleting every row first keeps the table at a single row, so the first-row read in
        // GetDatabaseVersion sees only the new version.
        cmd.CommandText = "DELETE FROM " + TABLE_NAME + " ; ";
        cmd.ExecuteNonQuery();

        DatabaseValuePair valuesToInsert = new DatabaseValuePair();
        valuesToInsert.put("db_version", newVersion);
        cmd.CommandText = "INSERT INTO " + TABLE_NAME + " (" + valuesToInsert.getColumns() + ") VALUES (" + valuesToInsert.getValues() + ") ";
        cmd.ExecuteNonQuery();
        cmd.Dispose();
    }

    public int GetDatabaseVersion(IDbConnection conn)
    {
        // Stays 0 when the table has no row or the query fails, so 0 comes back both for an empty
        // table and after a reported error.
        int intReturn = 0;

        IDbCommand cmd = null;
        IDataReader rs = null;

        try
        {
            cmd = conn.CreateCommand();
            cmd.CommandText = "SELECT db_version FROM " + TABLE_NAME + "  ; ";
            rs = cmd.ExecuteReader();

            if (rs.Read())
            {
                intReturn = rs.GetInt32(0);
            }

        }
        catch (Exception e)
        {

            einsteinGame.ReportError("DB_GET_VERSION", e);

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
