/*
 * Provides a process-wide helper over STSdb4 for keeping the client's local key/value data. Each
 * operation opens the database file, works on one typed table, commits when it writes, and
 * disposes the engine, all under one static lock. The static DataBase path and VersionString are
 * shared state: SetString or SetNewSTSDB must point DataBase at the right file before the table
 * methods that use it are called. The ByNewDB variants take an explicit file path instead.
 * NeedClearSTSDB and SetVersionInfo keep a stored version marker in sync with VersionString, and
 * the LocalPinfo methods manage a separate folder of ".pinfo" files.
 */
using STSdb4.Database;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using Drarinia.Core.Model;

using Drarinia.Client.EntityModels.Login;
using Lib.Log;
using Lib.Base;

namespace Drarinia.Client.Common.Base
{
	public class STSHelper
	{
		/// <summary>
		/// Serializes every engine open in this class, static and instance alike, so only one
		/// engine at a time is open on any of these files within the process.
		/// </summary>
		static object objlock = new object();

		/// <summary>
		/// Starts as the path of a TELBEZO entry under local application data; every table method
		/// without an explicit path opens whatever this holds at call time.
		/// </summary>
		public static string DataBase = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TELBEZO");

		/// <summary>
		/// Holds the current store's file name. SetString, SetNewString and NeedClearSTSDB read or
		/// overwrite it.
		/// </summary>
		public static string VersionString { get; set; }

		/// <summary>
		/// 切换客户端到此数据库
		/// </summary>
		public static void SetNewSTSDB()
		{
			// Uses whatever VersionString holds at call time, so it depends on an earlier
			// assignment of VersionString.
			DataBase = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), $@"TELBEZO\LocalDB\{VersionString}");
		}

		public static void SetString(string Version, DomainType domainType, string DomainPathUnique)
		{
			// For Version "5" the file name is "TELBEZO5_", then the domainType text, then ".TELBEZO",
			// giving one store file per version and domain.
			VersionString = $"TELBEZO{Version}_{domainType}.TELBEZO";
			// The DomainPathUnique segment separates stores per domain path. The same version and
			// domain under two different segments gives two separate files.
			DataBase = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), $@"{DomainPathUnique}\LocalDB\{VersionString}");

			var DBFolder = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), $@"{DomainPathUnique}\LocalDB"));
			// Only the LocalDB folder is created here. The database file itself is left to the
			// engine when it is first opened.
			if (!Directory.Exists(DBFolder.FullName))
			{
				Directory.CreateDirectory(DBFolder.FullName);
			}
		}

		/// <summary>
		/// Writes one record under the given key, overwriting any existing value. It opens the file
		/// passed in rather than the static DataBase, but shares the same lock.
		/// </summary>
		public static bool SetRowByNewDB<TKey, TRecord>(string DataBase, string TableName, TKey key, TRecord record)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase))
				{
					engine.OpenXTable<TKey, TRecord>(TableName)[key] = record;
					engine.Commit();
					return true;
				}
			}
		}

		/// <summary>
		/// Works like FindAllRecords but on an explicit file. Returns matching values in table
		/// enumeration order, or every value when predicate is null.
		/// </summary>
		public static IEnumerable<TRecord> FindAllRecordsByNewDB<TKey, TRecord>(string DataBase, string tableName, Func<TKey, TRecord, bool> predicate = null)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var result = new List<TRecord>();
					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					// The table is copied to a list, and the results into another list, while the
					// engine is open, because the engine is disposed when the using block ends.
					foreach (var item in table.ToList())
					{
						if (predicate == null || predicate(item.Key, item.Value))
							result.Add(item.Value);
					}
					return result;
				}
			}
		}

		/// <summary>
		/// Removes the row with the given key from the table in the named file and commits.
		/// </summary>
		public static bool DeleteRowByNewDB<TKey, TRecord>(string DataBase, string tableName, TKey item)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					table.Delete(item);
					engine.Commit();
					return true;
				}
			}
		}

		/// <summary>
		/// Deletes every row whose key and record satisfy predicate. The matching keys are first
		/// collected in a separate pass, and the deletions happen after that pass.
		/// </summary>
		public static bool DeleteRows<TKey, TRecord>(string tableName, Func<TKey, TRecord, bool> predicate = null)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var result = new List<TRecord>();
					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					var TempKeys = new List<TKey>();
					foreach (var item in table.ToList())
					{
						var TempResult = predicate(item.Key, item.Value);
						if (TempResult)
						{
							TempKeys.Add(item.Key);
						}
					}
					foreach (var item in TempKeys)
					{
						table.Delete(item);
					}
					// A single commit covers all the deletions, so they are written together.
					engine.Commit();
					return true;
				}
			}
		}

		/// <summary>
		/// Builds the path of a ".pinfo" file, for example DBName "abc" gives "abc.pinfo" under the
		/// domain's LocalPinfo folder, and makes sure that folder exists. It does not create the
		/// file. It also replaces VersionString, which later changes what NeedClearSTSDB compares
		/// against.
		/// </summary>
		public static string SetNewString(string DBName, DomainType domainType, string DomainPathUnique)
		{
			try
			{
				VersionString = $"{DBName}.pinfo";
				var DataBaseBak = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), $@"{DomainPathUnique}\LocalPinfo\{VersionString}");
				var PinfoFolder = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), $@"{DomainPathUnique}\LocalPinfo"));
				if (!Directory.Exists(PinfoFolder.FullName))
				{
					Directory.CreateDirectory(PinfoFolder.FullName);
				}
				return DataBaseBak;
			}
			catch (Exception ex)
			{
				// A failure is shown to the user and logged, and the method then returns null
				// instead of throwing.
				MessageBox.Show(ex.Message);
				Log.Error(ex.Message, ex);
			}
			return null;
		}

		/// <summary>
		/// Lists the files that SetNewString's paths point to. It returns null when the LocalPinfo
		/// folder does not exist, and otherwise an array, possibly empty, of full path and
		/// name-without-extension pairs.
		/// </summary>
		public static (string FullName, string FileName)[] GetProcessDBNames(string DomainPathUnique)
		{
			var PinfoFolder = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), $@"{DomainPathUnique}\LocalPinfo"));
			if (Directory.Exists(PinfoFolder.FullName))
			{
				DirectoryInfo TheFolder = new DirectoryInfo(PinfoFolder.FullName);
				//遍历文件
				var TempResult = TheFolder.GetFiles().Where(F => F.Extension == ".pinfo").Select(T => (T.FullName, Path.GetFileNameWithoutExtension(T.Name))).ToList();
				return TempResult.ToArray();
			}
			else
				return null;
		}

		/// <summary>
		/// Deletes the given file if it exists. A failed delete is logged and not rethrown, so
		/// callers cannot tell from the call whether the file is gone.
		/// </summary>
		public static void DeleteDomainDB(string fileName)
		{
			if (File.Exists(fileName))
			{
				try
				{
					File.Delete(fileName);
				}
				catch (Exception ex)
				{
					Log.Error(ex.Message, ex);
				}
			}
		}

		/// <summary>
		/// 判断是否需要清理STSDB数据
		/// </summary>
		/// <returns></returns>
		public static bool NeedClearSTSDB()
		{
			// Reads the marker that SetVersionInfo writes (table "VersionInfo", key
			// "VersionModel") and decides from it whether the local store belongs to another
			// version. Every path except a match rewrites the marker to the current VersionString.
			try
			{
				var LocalDBVersion = FindRecord<string, VersionModel>("VersionInfo", (y, k) => y == "VersionModel");
				//次动态库的版本
				if (LocalDBVersion is null)
				{
					SetVersionInfo();
					return false;
				}
				if (string.IsNullOrEmpty(LocalDBVersion.VersionName))
				{
					SetVersionInfo();
					//为空的时候也应该清理
					return true;
				}
				// Example: a stored "TELBEZO4_X.TELBEZO" against a current "TELBEZO5_X.TELBEZO"
				// skips this branch, rewrites the marker and returns true. Equal names return
				// false and write nothing.
				if (LocalDBVersion.VersionName.Equals(VersionString))
				{
					return false;
				}
				SetVersionInfo();
				return true;
			}
			catch (STSdb4.WaterfallTree.STSDBException)
			{
				// Storage engine errors are rethrown unchanged, and other exceptions propagate as
				// well.
				throw;
			}
		}

		/// <summary>
		/// 数据库版本,用于区分动态库
		/// </summary>
		public static void SetVersionInfo()
		{
			// Writes the current VersionString into the static DataBase file through SetRow, so
			// DataBase and VersionString should already describe the same store.
			var TheVersionModel = new VersionModel() { VersionName = VersionString };
			SetRow("VersionInfo", "VersionModel", TheVersionModel);
		}

		/// <summary>
		/// 清空本地数据库目录
		/// </summary>
		public static void ClearSTSDB(string domainType)
		{
			// The parameter is used as the folder segment, in the same position where SetString
			// uses DomainPathUnique.
			var DataBaseString = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), $@"{domainType}\LocalDB");
			// Wait blocks until the asynchronous delete finishes, so the folder is recreated only
			// after its old contents are removed. Delete progress is passed to Log.Info.
			FileHelper.DeleteDirectoryAsync(DataBaseString, true, (s, e) => Log.Info(s, e), false).Wait();

			if (!Directory.Exists(DataBaseString))
			{
				Directory.CreateDirectory(DataBaseString);
			}
		}

		/// <summary>
		/// 静态实例指针  
		/// </summary>
		private static STSHelper instance = null;

		/// <summary>
		/// STSHelper单例  
		/// </summary>
		/// <returns>STSHelper实例指针</returns>
		public static STSHelper Instance
		{
			get
			{
				// Created lazily on first access. CreateTable is the only instance member, so this
				// instance exists only to reach it.
				if (instance == null)
				{
					instance = new STSHelper();
				}
				return instance;
			}
		}

		/// <summary>
		/// Opens the table, which creates it when absent. A commit is issued only in the new-table
		/// case, so that the creation is persisted.
		/// </summary>
		public ITable<TKey, TRecord> CreateTable<TKey, TRecord>(string tableName)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase))
				{
					// An existing table needs no commit because nothing changed.
					if (engine.Exists(tableName))
					{
						return engine.OpenXTable<TKey, TRecord>(tableName);
					}
					else
					{
						var TheITable = engine.OpenXTable<TKey, TRecord>(tableName);
						engine.Commit();
						return TheITable;
					}
				}
			}
		}

		/// <summary>
		/// 清空表
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TRecord"></typeparam>
		/// <param name="TableName"></param>
		/// <returns></returns>
		public static bool Clear<TKey, TRecord>(string TableName)
		{
			// Removes every row but keeps the table, unlike DeleteTable, which removes the table
			// itself.
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var table = engine.OpenXTable<TKey, TRecord>(TableName);
					table.Clear();
					engine.Commit();
					return true;
				}
			}
		}

		public static bool DeleteTable(string tableName)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					// Removes the named table from the static DataBase file, and the commit
					// persists the removal.
					engine.Delete(tableName);
					engine.Commit();
					return true;
				}
			}
		}

		/// <summary>
		/// 长整型数值
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TRecord"></typeparam>
		/// <param name="tableName"></param>
		/// <param name="predicate"></param>
		/// <returns></returns>
		public static long GetCount<TKey, TRecord>(string tableName, Func<TKey, TRecord, bool> predicate = null)
		{
			// Counts rows by running LINQ over every row and applying predicate, or counts all
			// rows when it is null. The int count is widened to long on return.
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					var result = table.Count(T => predicate == null || predicate(T.Key, T.Value));
					return result;
				}
			}
		}

		public static int GetCountShort<TKey, TRecord>(string tableName, Func<TKey, TRecord, bool> predicate = null)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					// Identical to GetCount except that the int result is returned without
					// widening.
					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					var result = table.Count(T => predicate == null || predicate(T.Key, T.Value));
					return result;
				}
			}
		}

		/// <summary>
		/// 添加
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TRecord"></typeparam>
		/// <param name="tableName"></param>
		/// <param name="Items"></param>
		/// <returns></returns>
		public static long AddRows<TKey, TRecord>(string tableName, IEnumerable<KeyValuePair<TKey, TRecord>> Items)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					// Each pair is written with the indexer, so a key already present is
					// overwritten and a key repeated in Items ends with its last value.
					Items.ToList().ForEach(item =>
						{
							table[item.Key] = item.Value;
						});
					engine.Commit();
					// The return value is the table's total row count after the commit, not the
					// number written. Example: a table of 3 rows plus 2 new keys gives 5, while 2
					// existing keys give 3.
					var result = table.Count();
					return result;
				}
			}
		}

		public static long AddRow<TKey, TRecord>(string tableName, KeyValuePair<TKey, TRecord> item)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					table[item.Key] = item.Value;
					engine.Commit();
					// As in AddRows, the return value is the table's row count after the write,
					// not 1.
					return table.Count();
				}
			}
		}


		/// <summary>
		/// 更新
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TRecord"></typeparam>
		/// <param name="tableName"></param>
		/// <param name="Items"></param>
		/// <returns></returns>
		public static long UpdateRows<TKey, TRecord>(string tableName, IEnumerable<KeyValuePair<TKey, TRecord>> Items)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					// Parallel.ForEach hands items to worker threads in no fixed order.
					Parallel.ForEach(Items, item =>
					{
						table.Replace(item.Key, item.Value);
					});
					engine.Commit();
					// Items is enumerated again here, so the return value is the count of the
					// input sequence and not of rows changed.
					var result = Items.Count();
					return result;
				}
			}
		}

		/// <summary>
		/// 添加
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TRecord"></typeparam>
		/// <param name="TableName"></param>
		/// <param name="key"></param>
		/// <param name="record"></param>
		/// <returns></returns>
		public static bool SetRow<TKey, TRecord>(string TableName, TKey key, TRecord record)
		{
			lock (objlock)
			{
				// Opens the file with the single-argument FromFile, while most of the other static
				// table methods pass false as a second argument.
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase))
				{
					engine.OpenXTable<TKey, TRecord>(TableName)[key] = record;
					engine.Commit();
					return true;
				}
			}
		}

		/// <summary>
		/// Stores the whole array as one value under a single key, so the table is typed TKey to
		/// TRecord[] and not TKey to TRecord. It must be read back with TRecord[] as the record
		/// type.
		/// </summary>
		public static bool SetRows<TKey, TRecord>(string TableName, TKey key, TRecord[] records)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase))
				{
					var TheTable = engine.OpenXTable<TKey, TRecord[]>(TableName);
					TheTable[key] = records;
					engine.Commit();
					return true;
				}
			}
		}

		/// <summary>
		/// 修改
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TRecord"></typeparam>
		/// <param name="tableName"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		public static bool UpdateRow<TKey, TRecord>(string tableName, KeyValuePair<TKey, TRecord> item)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					table.Replace(item.Key, item.Value);
					engine.Commit();
					return true;
				}
			}
		}


		/// <summary>
		/// 不存在添加，存在则忽略
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TRecord"></typeparam>
		/// <param name="tableName"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		public static bool InsertOrAddRow<TKey, TRecord>(string tableName, KeyValuePair<TKey, TRecord> item)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					// InsertOrIgnore leaves an existing record untouched, so a second call with
					// the same key and a new value keeps the first value.
					table.InsertOrIgnore(item.Key, item.Value);
					engine.Commit();
					return true;
				}
			}
		}

		public static IEnumerable<KeyValuePair<TKey, TRecord>> FindAll<TKey, TRecord>(string tableName, Func<TKey, TRecord, bool> predicate = null)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					// Returns a list of key and record pairs built while the engine is open. With
					// a null predicate every row is returned.
					var result = table.ToList().FindAll(T => predicate == null || predicate(T.Key, T.Value));
					return result;
				}
			}
		}

		/// <summary>
		/// 根据条件，查询比如查询单据明细
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TRecord"></typeparam>
		/// <param name="tableName"></param>
		/// <param name="predicate"></param>
		/// <returns></returns>
		public static IEnumerable<TRecord> FindAllRecords<TKey, TRecord>(string tableName, Func<TKey, TRecord, bool> predicate = null)
		{
			lock (objlock)
			{
				// Same scan as FindAllRecordsByNewDB, but on the static DataBase file.
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var result = new List<TRecord>();
					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					foreach (var item in table.ToList())
					{
						if (predicate == null || predicate(item.Key, item.Value))
						{
							result.Add(item.Value);
						}
					}
					return result;
				}
			}
		}

		/// <summary>
		/// 根据键范围，查找符合条件
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TRecord"></typeparam>
		/// <param name="tableName"></param>
		/// <param name="predicate"></param>
		/// <returns></returns>
		public static IEnumerable<TRecord> FindRecords<TKey, TRecord>(string tableName, Func<TKey, TRecord, bool> predicate = null)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var result = new List<TRecord>();
					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					// Finds the first and last keys whose row satisfies predicate, then reads the
					// key range between them.
					var FirstKey = table.ToList()
						.FirstOrDefault(T => predicate == null || predicate(T.Key, T.Value))
						.Key;

					// The range read is not filtered again. With keys 1 to 5 and a predicate
					// matching 2 and 4, the result is the records for 2, 3 and 4.
					var TheResult = table
						.Forward(FirstKey, true, table.ToList()
						.LastOrDefault(T => predicate == null || predicate(T.Key, T.Value)).Key, true);

					foreach (var item in TheResult.ToList())
					{
						result.Add(item.Value);
					}
					return result;
				}
			}
		}

		/// <summary>
		/// TKey 为Key，与传参顺序无关
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TRecord"></typeparam>
		/// <param name="tableName"></param>
		/// <param name="pageIndex"></param>
		/// <param name="pageSize"></param>
		/// <param name="predicate"></param>
		/// <param name="OrderBy"></param>
		/// <returns></returns>
		public static IEnumerable<TRecord> FindRecordsPage<TKey, TRecord>(string tableName, int pageIndex, int pageSize, Func<TKey, TRecord, bool> predicate = null, Func<TKey, TRecord> OrderBy = null)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var result = new List<TRecord>();

					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					// Paging is 1-based and follows table order. With pageIndex 2 and pageSize 20,
					// rows 21 to 40 of the matching set are returned.
					var items = table.Where(T => predicate == null || predicate(T.Key, T.Value)).Skip((pageIndex - 1) * pageSize).Take(pageSize);

					foreach (var item in items.ToList())
					{
						result.Add(item.Value);
					}
					return result;
				}
			}
		}

		/// <summary>
		///  带排序的循环集合区分操作,OrderBy参数为TRecord 实体
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TRecord"></typeparam>
		/// <typeparam name="TOrderBy"></typeparam>
		/// <param name="tableName"></param>
		/// <param name="pageIndex"></param>
		/// <param name="pageSize"></param>
		/// <param name="predicate"></param>
		/// <param name="OrderBy"></param>
		/// <returns></returns>
		public static IEnumerable<TRecord> FindRecordsPageOrderBy<TKey, TRecord, TOrderBy>(string tableName, int pageIndex, int pageSize, Func<TKey, TRecord, bool> predicate, Func<TRecord, TOrderBy> OrderBy)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var result = new List<TRecord>();
					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					// Narrows to the key range from the first to the last match, filters that
					// range by predicate again, and sorts the matches by the OrderBy value of each
					// record. Paging is applied to this sorted sequence in the next step.
					var TheResult = table
						.Forward(table.ToList()
						.FirstOrDefault(T => predicate(T.Key, T.Value)).Key, true, table.ToList()
						.LastOrDefault(T => predicate(T.Key, T.Value)).Key, true)
						.Where(T => predicate(T.Key, T.Value))
						.OrderBy(T => OrderBy(T.Value));

					// pageIndex is 1-based here too, so pageIndex 1 skips nothing.
					var items = TheResult.Skip((pageIndex - 1) * pageSize).Take(pageSize);

					foreach (var item in items.ToList())
					{
						result.Add(item.Value);
					}
					return result;
				}
			}
		}

		/// <summary>
		/// Every record of the table, in key order.
		/// </summary>
		public static IEnumerable<TRecord> FindAllRecord<TKey, TRecord>(string tableName)
		{
			// Goes through FindAll with no predicate, so it takes the lock and opens the engine
			// once.
			return FindAll<TKey, TRecord>(tableName).Select(T => T.Value).ToList();
		}

		/// <summary>
		/// Stores the record in a table of its own, named by the key it is stored under.
		/// </summary>
		public static bool SaveRecord<TRecord>(string key, TRecord record)
		{
			// The same string is used as both the table name and the key, so every saved record
			// sits alone in its own table.
			return SetRow(key, key, record);
		}

		public static TRecord FindRecord<TKey, TRecord>(string tableName, Func<TKey, TRecord, bool> predicate = null)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var result = new List<TRecord>();
					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					// Returns the value of the first row that satisfies predicate. When no row
					// matches, FirstOrDefault yields a default pair and its Value is the default
					// of TRecord, which NeedClearSTSDB checks as null.
					var Item = table.ToList().FirstOrDefault(T => predicate == null || predicate(T.Key, T.Value)).Value;
					return Item;
				}
			}
		}

		public static TRecord FindRecordByNewDB<TKey, TRecord>(string _DataBase, string tableName, Func<TKey, TRecord, bool> predicate = null)
		{
			lock (objlock)
			{
				// Works like FindRecord but on the given file, opened with true as the second
				// FromFile argument.
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(_DataBase, true))
				{
					var result = new List<TRecord>();
					ITable<TKey, TRecord> table = null;
					table = engine.OpenXTable<TKey, TRecord>(tableName);
					var Item = table.ToList().FirstOrDefault(T => predicate == null || predicate(T.Key, T.Value)).Value;
					return Item;
				}
			}
		}

		/// <summary>
		/// 删除
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TRecord"></typeparam>
		/// <param name="tableName"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		public static bool DeleteRow<TKey, TRecord>(string tableName, TKey item)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					// Removes the row with the given key from the static DataBase file and
					// commits.
					table.Delete(item);
					engine.Commit();
					return true;
				}
			}
		}

		/// <summary>
		/// 批量删除
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TRecord"></typeparam>
		/// <param name="tableName"></param>
		/// <param name="Keys"></param>
		/// <returns></returns>
		public static bool DeleteRows<TKey, TRecord>(string tableName, IEnumerable<TKey> Keys)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var table = engine.OpenXTable<TKey, TRecord>(tableName);
					// Deletions are issued from worker threads in no fixed order, and one commit
					// follows them all.
					Parallel.ForEach(Keys, item =>
					{
						table.Delete(item);
					});
					engine.Commit();
					return true;
				}
			}
		}


		/// <summary>
		/// 批量删除，删除的Key 是一个范围，不是列表
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TRecord"></typeparam>
		/// <param name="tableName"></param>
		/// <param name="fromitem"></param>
		/// <param name="toitem"></param>
		/// <returns></returns>
		public static bool DeleteRowsRange<TKey, TRecord>(string tableName, TKey fromitem, TKey toitem)
		{
			lock (objlock)
			{
				using (IStorageEngine engine = STSdb4.Database.STSdb.FromFile(DataBase, false))
				{
					var table = engine.OpenXTable<TKey, TRecord>(tableName);

					//以键为区分删除
					table.Delete(fromitem, toitem);
					engine.Commit();
					return true;
				}
			}
		}
	}
}
