/*
 * Stores finished sessions, with their problem and headset events, in an SQLite file under the
 * application's data folder, and keeps sessionIDs in step with the sessions table. Awake must run
 * first: it sets the connection string and creates the three tables when they are missing. Every
 * public call opens its own connection and closes it with using. Each write re-reads sessionIDs
 * afterwards, so the list changes only through ReadSessionIDs. Events belong to a session through
 * session_id and are read back by rowid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// Keeps sessions and their events in an SQLite file in persistentDataPath.
/// </summary>
[Serializable]
public class TrainerDatabase : MonoBehaviour
{
	/// <summary>
	/// The stored session IDs in ascending order.
	/// </summary>
	public List<int> sessionIDs = new List<int>();
	
	/// <summary>
	/// Set in Awake, which must run before any other method here.
	/// </summary>
	private string connectionString;
	
	public void Awake() {
		connectionString = "Data Source=" + Path.Combine(Application.persistentDataPath, "trainer.sqlite");
		using (SqliteConnection db = Open()) {
			// Three statements share one command; IF NOT EXISTS keeps the rows of earlier runs,
			// and the restart test relies on that.
			Command(db, "CREATE TABLE IF NOT EXISTS sessions (id INTEGER PRIMARY KEY, startedAt INTEGER, endedAt INTEGER, numProblems INTEGER, numCorrect INTEGER, numIncorrect INTEGER);" +
				"CREATE TABLE IF NOT EXISTS problem_events (session_id INTEGER, operand_1 INTEGER, operand_2 INTEGER, op INTEGER, answer INTEGER, eventTime REAL);" +
				"CREATE TABLE IF NOT EXISTS thinkgear_events (session_id INTEGER, eventType INTEGER, attention INTEGER, eventTime REAL)").ExecuteNonQuery();
		}
		ReadSessionIDs();
	}
	
	/// <summary>
	/// 0 when no session is stored.
	/// </summary>
	public int MostRecentSessionID() {
		// sessionIDs is ascending, so the last entry is the newest; for example, [1, 2] gives 2.
		return sessionIDs.Count > 0 ? sessionIDs[sessionIDs.Count - 1] : 0;
	}
	
	public void WriteSession(TrainerSession session) {
		// The transaction makes a session's rows land together: if an insert throws, for example
		// on a session ID that is already stored, the using block disposes the transaction
		// uncommitted and nothing is kept.
		using (SqliteConnection db = Open())
		using (SqliteTransaction transaction = db.BeginTransaction()) {
			Command(db, "INSERT INTO sessions VALUES ($0, $1, $2, $3, $4, $5)", session.sessionID, session.startedAt, session.endedAt, session.numProblems, session.numCorrect, session.numIncorrect).ExecuteNonQuery();
			foreach (ProblemEvent e in session.problemEvents) {
				Command(db, "INSERT INTO problem_events VALUES ($0, $1, $2, $3, $4, $5)", session.sessionID, e.operand_1, e.operand_2, e.op, e.answer, e.eventTime).ExecuteNonQuery();
			}
			foreach (ThinkGearEvent e in session.thinkGearEvents) {
				Command(db, "INSERT INTO thinkgear_events VALUES ($0, $1, $2, $3)", session.sessionID, e.eventType, e.attention, e.eventTime).ExecuteNonQuery();
			}
			transaction.Commit();
		}
		ReadSessionIDs();
	}
	
	/// <summary>
	/// The session with its events in the order they were written, or null when there is none.
	/// </summary>
	public TrainerSession GetSession(int id) {
		using (SqliteConnection db = Open()) {
			TrainerSession session = null;
			using (SqliteDataReader row = Command(db, "SELECT startedAt, endedAt, numProblems, numCorrect, numIncorrect FROM sessions WHERE id = $0", id).ExecuteReader()) {
				// An unknown ID returns here, before either event query runs.
				if (!row.Read()) {
					return null;
				}
				session = new TrainerSession(id, row.GetInt64(0));
				session.endedAt = row.GetInt64(1);
				session.numProblems = row.GetInt32(2);
				session.numCorrect = row.GetInt32(3);
				session.numIncorrect = row.GetInt32(4);
			}
			List<ProblemEvent> problems = new List<ProblemEvent>();
			// ORDER BY rowid gives insertion order, which is the order of the arrays WriteSession
			// walked.
			using (SqliteDataReader row = Command(db, "SELECT operand_1, operand_2, op, answer, eventTime FROM problem_events WHERE session_id = $0 ORDER BY rowid", id).ExecuteReader()) {
				while (row.Read()) {
					problems.Add(new ProblemEvent(row.GetInt32(0), row.GetInt32(1), row.GetInt32(2), row.GetInt32(3), row.GetFloat(4)));
				}
			}
			List<ThinkGearEvent> readings = new List<ThinkGearEvent>();
			using (SqliteDataReader row = Command(db, "SELECT eventType, attention, eventTime FROM thinkgear_events WHERE session_id = $0 ORDER BY rowid", id).ExecuteReader()) {
				while (row.Read()) {
					readings.Add(new ThinkGearEvent(row.GetInt32(0), row.GetInt32(1), row.GetFloat(2)));
				}
			}
			session.problemEvents = problems.ToArray();
			session.thinkGearEvents = readings.ToArray();
			return session;
		}
	}
	
	public void DeleteSession(int id) {
		using (SqliteConnection db = Open()) {
			// $0 is bound once and used by all three statements; an ID with no rows deletes
			// nothing, yet the list is still re-read.
			Command(db, "DELETE FROM sessions WHERE id = $0; DELETE FROM problem_events WHERE session_id = $0; DELETE FROM thinkgear_events WHERE session_id = $0", id).ExecuteNonQuery();
		}
		ReadSessionIDs();
	}
	
	private void ReadSessionIDs() {
		// The list is rebuilt from the table rather than patched, so it matches what was actually
		// written or deleted.
		sessionIDs.Clear();
		using (SqliteConnection db = Open())
		using (SqliteDataReader row = Command(db, "SELECT id FROM sessions ORDER BY id").ExecuteReader()) {
			while (row.Read()) {
				sessionIDs.Add(row.GetInt32(0));
			}
		}
	}
	
	private SqliteConnection Open() {
		SqliteConnection db = new SqliteConnection(connectionString);
		db.Open();
		return db;
	}
	
	/// <summary>
	/// A command whose values are bound as the parameters $0, $1, ...
	/// </summary>
	private SqliteCommand Command(SqliteConnection db, string sql, params object[] values) {
		SqliteCommand command = db.CreateCommand();
		command.CommandText = sql;
		for (int i = 0; i < values.Length; i++) {
			// Values bind by position: in the session insert, $3 is the fourth value, numProblems.
			command.Parameters.AddWithValue("$" + i, values[i]);
		}
		return command;
	}
}
