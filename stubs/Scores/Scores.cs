// Stand-in for the online score service's client (ITGS.Gaming.Scores): a small working replacement
// that keeps the board in memory, or in the file named by SCORES_FILE (read when initialised,
// written after each submit). A submit keeps the higher score of an id; ranks count from the best.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace ITGS.Gaming
{
	public static class Scores
	{
		public enum RecordIDTypes { Local, Facebook }
		public enum OrderTypes { Highest }

		public struct RecordID
		{
			public RecordIDTypes Type;
			public string Value;

			public RecordID(string value, RecordIDTypes type) { Value = value; Type = type; }

			/// <summary>The ids of a social reply's "data" list.</summary>
			public static RecordID[] FromFacebookData(object data)
			{
				return ((IEnumerable<object>)data).Cast<IDictionary<string, object>>()
					.Select(d => new RecordID(d["id"].ToString(), RecordIDTypes.Facebook)).ToArray();
			}
		}

		public class Record
		{
			public RecordID ID;
			public string Nickname;
			public uint Score;
			public int Rank;
		}

		public class SubmitResult
		{
			public bool Successed;
		}

		static string deviceId;
		static List<Record> board = new List<Record>();
		static readonly JsonSerializerOptions fields = new JsonSerializerOptions { IncludeFields = true };
		static string Path { get { return Environment.GetEnvironmentVariable("SCORES_FILE"); } }

		internal static void Reset() { deviceId = null; board.Clear(); }

		public static void Initialise(string appId, string deviceUniqueId)
		{
			deviceId = deviceUniqueId;
			if (Path != null && File.Exists(Path)) board = JsonSerializer.Deserialize<List<Record>>(File.ReadAllText(Path), fields);
		}

		public static SubmitResult Submit(string name, uint score)
		{
			return Submit(name, score, new[] { new RecordID(deviceId, RecordIDTypes.Local) })[0];
		}

		public static SubmitResult[] Submit(string name, uint score, RecordID[] ids)
		{
			var results = ids.Select(id => {
				if (deviceId == null || string.IsNullOrEmpty(id.Value)) return new SubmitResult();
				var r = board.FirstOrDefault(x => x.ID.Equals(id));
				if (r == null) board.Add(r = new Record { ID = id });
				r.Nickname = name;
				if (score > r.Score) r.Score = score;
				return new SubmitResult { Successed = true };
			}).ToArray();
			if (Path != null) File.WriteAllText(Path, JsonSerializer.Serialize(board, fields));
			return results;
		}

		static Record[] Ranked(IEnumerable<Record> records, long count)
		{
			return records.Select(r => new Record { ID = r.ID, Nickname = r.Nickname, Score = r.Score, Rank = (int)RequestRank(r.Score, OrderTypes.Highest) })
				.OrderBy(r => r.Rank).Take((int)count).ToArray();
		}

		public static Record[] RequestByType(RecordIDTypes type, int count, OrderTypes order)
		{
			return Ranked(board.Where(r => r.ID.Type == type), count);
		}

		public static Record[] RequestByID(RecordID[] ids, uint count, OrderTypes order)
		{
			return Ranked(board.Where(r => ids.Contains(r.ID)), count);
		}

		/// <summary>1 plus the number of better scores on the board.</summary>
		public static uint RequestRank(uint score, OrderTypes order)
		{
			return (uint)board.Count(r => r.Score > score) + 1;
		}
	}
}
