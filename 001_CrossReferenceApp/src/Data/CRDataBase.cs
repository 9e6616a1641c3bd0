using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using SQLite;
using Xamarin.Forms;
using CrossReferenceApp.Services;
using Newtonsoft.Json;
using System.IO;
using System.Reflection;
using CrossReferenceApp.Pages;

namespace CrossReferenceApp.Data
{
	/// <summary>
	/// This class provides all data operation like getting data from database or saving data model to database and initializing
	/// database if necessory
	/// </summary>
	public class CRDataBase
	{
		/// <summary>
		/// Null until Init runs. Every table property and query below needs Init awaited first.
		/// </summary>
		SQLiteAsyncConnection database;
		static CRDataBase db;
        bool isInited;
        /// <summary>
        /// A Static property to get instance of database
        /// </summary>
		public static CRDataBase Database
		{
			get 
			{
				// Created lazily on first access and then shared. Creating it opens nothing, so
				// callers still await Init.
				if (db == null)
				{
					db = new CRDataBase();
				}

				return db;
			}
		}
		/// <summary>
		/// Initializing database 
		/// </summary>
        public async Task Init()
        {
            if (!isInited)
            {
                // The flag is set before the first await, so the body runs at most once per
                // instance. This holds even if a later step throws, or a second call arrives while
                // the first is still running.
                isInited = true;
                var filePath = DependencyService.Get<IFileHelper>().GetLocalFilePath("CRSQLite.db3");
                // The second argument stores DateTime values as ticks.
                database = new SQLiteAsyncConnection(filePath, true);
                await database.CreateTableAsync<CRModel>();
                await database.CreateTableAsync<Distributor>();
                await database.CreateTableAsync<RecordVersion>();
                await database.CreateTableAsync<OemPart>();
                await database.CreateTableAsync<AcmePart>();
                await database.CreateTableAsync<PointsData>();
                // Seeding runs only after every table exists, because it fills four of them.
                await CheckDefaultData();
            }
        }

        private async Task CheckDefaultData()
        {
            // Only an empty CRModel table triggers seeding. Distributors and points are inserted
            // without their own check, so they rely on this one.
            if (await database.Table<CRModel>().CountAsync() == 0)
            {//Inerting data to database for first time user of the application only
                // Resource names are the assembly's default namespace plus folder and file name. A
                // wrong name makes ReadLocalResource throw.
                var crDataList = JsonConvert.DeserializeObject<List<CRModel>>(ReadLocalResource("CrossReferenceApp.Data.CRData.json"));
                var disData = ReadLocalResource("CrossReferenceApp.Data.DistributorData.json");
                var disDataList = JsonConvert.DeserializeObject<List<Distributor>>(disData);
                var pointsData = ReadLocalResource("CrossReferenceApp.Data.RedeemData.json");
                var pointsDataList = JsonConvert.DeserializeObject<List<PointsData>>(pointsData);
                await AddCrossReffData(crDataList);
                await InsertAll(disDataList);
                await InsertAll(pointsDataList);
                // The version row is written last, after all seed data is in.
                await SetDefaultDataVersion();
            }
        }

        /// <summary>
        /// Inserts trimmed copies of the given rows, then rebuilds the OemPart and AcmePart tables from every CRModel
        /// row in the database, not only the new ones.
        /// </summary>
        public async Task AddCrossReffData(List<CRModel> crDataList)
        {
            List<CRModel> trimedCrDataList = new List<CRModel>();
            foreach (CRModel item in crDataList)
            {
                trimedCrDataList.Add(new CRModel()
                {
                    Acme = item.Acme.Trim(),
                    Oem = item.Oem.Trim(),
                    OemName = item.OemName.Trim(),
                    Type = item.Type.Trim(),
                    Points = item.Points
                });
            }
            await InsertAll(trimedCrDataList);
            // Reading back from the table gives each row its auto-increment ID, which the part
            // rows store as CrossRefID.
            var crList = await CrossReferences.ToListAsync();
            List<OemPart> oemPartList = new List<OemPart>();
            List<AcmePart> acmePartList = new List<AcmePart>();
            foreach (CRModel crData in crList)
            {
                foreach (string oemPart in crData.OemPartList)
                {
                    // Split keeps the spaces after commas, so each entry is trimmed here: "X, Y"
                    // yields "X" and "Y".
                    string str = oemPart.Trim();
                    oemPartList.Add(new OemPart()
                    {
                        CrossRefID = crData.ID,
                        Name = str,
                        OriginalName = str
                    });
                }
                // Points pair with Acme parts by position. Acme "A,B,C" with Points "10,20" gives
                // 10, 20 and 0. int.Parse throws on a non-numeric entry.
                int i = 0;
                foreach (string acmePart in crData.AcmePartList)
                {
                    string str = acmePart.Trim();
                    int points = 0;
                    if (crData.PointList.Count > i)
                    {
                        points = int.Parse(crData.PointList[i].Trim());
                    }
                    i++;
                    acmePartList.Add(new AcmePart()
                    {
                        CrossRefID = crData.ID,
                        Name = str,
                        OriginalName = str,
                        Points = points,
                    });
                }
            }
            // Dropping and recreating empties both tables and restarts their IDs, so repeated
            // calls leave no duplicate part rows.
            await ClearData<AcmePart>();
            await ClearData<OemPart>();
            await InsertAll(oemPartList);
            await InsertAll(acmePartList);
        }

        /// <summary>
        /// Setting initial data version from previously ending assest
        /// </summary>
        public async Task SetDefaultDataVersion()
        {
            // ID 0 makes SaveItemAsync insert, so auto-increment assigns the row's real ID.
            await SaveItemAsync(new RecordVersion() { ID = 0, CRVersion = 1, DisVersion = 1, EulaVersion = 1});
        }
        /// <summary>
        /// Update Distributor Data version to new one
        /// </summary>
        /// <param name="disVersion"></param>
        /// <returns></returns>
        public async Task UpdateDistributerDataVersion(int disVersion)
        {
            // Requires the version row. Without one, FirstOrDefaultAsync returns null and the next
            // line throws.
            var recordVersions = await RecordVersions.FirstOrDefaultAsync();
            recordVersions.DisVersion = disVersion;
            await SaveItemAsync(recordVersions);
        }
        /// <summary>
        /// Update CrossReferances Data version to new one
        /// </summary>
        /// <param name="crVersion"></param>
        /// <returns></returns>
        public async Task UpdateCrossRefDataVersion(int crVersion)
        {
            // Same precondition as UpdateDistributerDataVersion: the version row must already
            // exist.
            var recordVersions = await RecordVersions.FirstOrDefaultAsync();
            recordVersions.CRVersion = crVersion;
            await SaveItemAsync(recordVersions);
        }
        /// <summary>
        /// Read resource file from Assest for defalt data of CRModels and Distributors data
        /// </summary>
        /// <param name="resouceName"></param>
        /// <returns></returns>
		private string ReadLocalResource(string resouceName)
		{
            // GetManifestResourceStream returns null for an unknown name, and the StreamReader
            // constructor then throws ArgumentNullException.
            Stream stream = typeof(CRDataBase).GetTypeInfo().Assembly.GetManifestResourceStream(resouceName);
            string text = "";
            using (var reader = new StreamReader(stream))
            {
                text = reader.ReadToEnd();
            }
            return text;
        }
        /// <summary>
        /// Loading all itens from a table using a ORM
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
		public Task<List<T>> GetItemsAsync<T>() where T : new()
		{
			return database.Table<T>().ToListAsync();
		}

        /// <summary>
        /// Provides "RecordVersions" Data as a AsyncTableQuery
        /// </summary>
        /// <returns></returns>
        public AsyncTableQuery<RecordVersion> RecordVersions => 
			database.Table<RecordVersion>();
        /// <summary>
        /// Provides "CrossReferences" Data as a AsyncTableQuery
        /// </summary>
        /// <returns></returns>
        public AsyncTableQuery<CRModel> CrossReferences =>
			database.Table<CRModel>();
        /// <summary>
        /// Provides "Distrubutors" Data as a AsyncTableQuery
        /// </summary>
        /// <returns></returns>
        public AsyncTableQuery<Distributor> Distributors =>
            database.Table<Distributor>();

        public AsyncTableQuery<OemPart> OemParts =>
            database.Table<OemPart>();

        public AsyncTableQuery<AcmePart> AcmeParts =>
            database.Table<AcmePart>();

        public AsyncTableQuery<PointsData> PointsData =>
            database.Table<PointsData>();
        /// <summary>
        /// Querying using a ORM
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public Task<List<T>> Query<T>(string query) where T : new()
        {
            // The SQL text is run exactly as given, and result columns map to T's properties by
            // name.
            return database.QueryAsync<T>(query);
        }
        /// <summary>
        /// Any model Data which associated with a table should have a ID property
        /// it update models value when user change data and it insert the data again if user delete the model
        /// </summary>
        /// <returns></returns>
        public Task<int> SaveItemAsync<T>(T item) where T : IDModel , new()
		{
            // An ID of 0 means never saved. A nonzero ID is updated in place; if that row no
            // longer exists, nothing is written and the result is 0.
            if (item.ID != 0)
            {
                return database.UpdateAsync(item);
            }
            return database.InsertAsync(item);
		}
        /// <summary>
        /// Insert List of new items to a table using a ORM
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"></param>
        /// <returns></returns>
        public Task<int> InsertAll<T>(IEnumerable<T> items) where T : new()
        {
            return database.InsertAllAsync(items);
        }
        /// <summary>
        /// Delete A Item from a table
        /// </summary>
        /// <returns></returns>
		public Task<int> DeleteItemAsync<T>(T item) 
		{
			return database.DeleteAsync(item);
		}
        /// <summary>
        /// Drop data from a specific table
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public async Task ClearData<T>() where T : new()
        {
            // Drop must come before create. The recreated table is empty and its IDs start again.
            await database.DropTableAsync<T>();
            await database.CreateTableAsync<T>();
        }
	}
}
