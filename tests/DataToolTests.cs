/*
 * Exercises the data and utility layer through its public helpers. SQLiteHelper builds SQL text
 * from attribute-annotated classes and runs it against per-store SQLite files, and ValueTool maps
 * hashtables to and from annotated classes. The remaining tests pin encryption, resource paths,
 * combat formulas, a physics ray and a scene singleton. Each test gets a fresh instance whose
 * constructor points the persistent data path at a new temp folder, so database files never carry
 * over between tests, and Dispose removes that folder afterwards. Debug output is collected into
 * Play.log so scene tests can assert on logged errors.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Hero lives in the dynamic store, and its primary key and not-null name drive the CREATE text
/// pinned further down.
/// </summary>
[Table("hero", DataBaseName.dynamicdb)]
public class Hero
{
    [Column("id", ColumnType.INTEGER, PrimaryKey = true)] public int Id { get; set; }
    [Column("name", ColumnType.TEXT, NotNull = true)] public string Name { get; set; }
    [Column("power", ColumnType.REAL)] public float Power { get; set; }
}

[Table("item", DataBaseName.staticdb)]
public class Item
{
    [Column("id", ColumnType.INTEGER, PrimaryKey = true)] public int Id { get; set; }
}

/// <summary>
/// NoTable has columns but no Table attribute, which the error-path test uses to get false results
/// instead of exceptions.
/// </summary>
public class NoTable
{
    [Column("id", ColumnType.INTEGER)] public int Id { get; set; }
}

public class Stats
{
    [Column("hp", ColumnType.INTEGER)] [WebValue("h")] public int Hp { get; set; }
}

/// <summary>
/// Profile mixes the types the value converter must handle, including a nested annotated class, an
/// enum, decimal, char and a nullable int. Only the properties with a WebValue key are read by the
/// web parser.
/// </summary>
public class Profile
{
    [Column("name", ColumnType.TEXT)] [WebValue("n")] public string Name { get; set; }
    [Column("rate", ColumnType.REAL)] [WebValue("r")] public double Rate { get; set; }
    [Column("born", ColumnType.TEXT)] public DateTime Born { get; set; }
    [Column("tags", ColumnType.TEXT)] [WebValue("t")] public string[] Tags { get; set; }
    [Column("stats", ColumnType.TEXT)] [WebValue("s")] public Stats Stats { get; set; }
    [Column("kind", ColumnType.INTEGER)] public ColumnType Kind { get; set; }
    [Column("price", ColumnType.REAL)] public decimal Price { get; set; }
    [Column("grade", ColumnType.TEXT)] public char Grade { get; set; }
    [Column("level", ColumnType.INTEGER)] public int? Level { get; set; }
}

public class DataToolTests : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "data-tests-" + Guid.NewGuid().ToString("N"));

    public DataToolTests()
    {
        // Every store file is created under this folder, so tests see only the tables they make
        // themselves.
        Application.persistentDataPath = folder;
        Debug.output = Play.log.Add;
    }

    public void Dispose()
    {
        // Pooled SQLite connections can keep the database files open, and clearing the pools first
        // lets the recursive delete remove them.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    static int Count(string table)
    {
        // ExecuteCount returns the first column of the first row, so selecting count(*) yields the
        // row count.
        return LocalDataBase.Dynamicdb.ExecuteCount(SQLiteHelper.SQLSelect(table, SQLiteHelper.CreateStringList("count(*)")));
    }

    [Fact]
    public void Tables_are_made_filled_queried_altered_and_dropped_in_their_store()
    {
        SQLiteHelper.CreateTable<Hero>();
        Assert.True(File.Exists(Path.Combine(folder, "dynamic.db")));
        Assert.True(SQLiteHelper.IsHaveTable<Hero>());
        Assert.False(SQLiteHelper.IsHaveTable<Item>());
        LocalDataBase db = LocalDataBase.Dynamicdb;
        // Values are spliced into the SQL as written, so text needs its own single quotes while
        // numbers go in bare.
        db.ExecuteCreate(SQLiteHelper.SQLInsert("hero", SQLiteHelper.CreateKeyValuePairs("name", "'Ann'", "power", "1.5")));
        db.ExecuteCreate(SQLiteHelper.SQLInsert("hero", SQLiteHelper.CreateKeyValuePairs("name", "'Bob'", "power", "2")));
        Assert.Equal(2, Count("hero"));
        // This selects Bob's id, which is 2 because ids autoincrement from 1 in insert order.
        Assert.Equal(2, db.ExecuteCount(SQLiteHelper.SQLSelect("hero", SQLiteHelper.CreateStringList("id"), SQLiteHelper.CreateKeyValuePairs("name", "'Bob'"))));
        // With no column list the query selects every column; the first is id and the first row is
        // Ann's, giving 1.
        Assert.Equal(1, db.ExecuteCount(SQLiteHelper.SQLSelect("hero")));
        db.ExecuteCreate(SQLiteHelper.SQLUpdate("hero", SQLiteHelper.CreateKeyValuePairs("power", "7"), SQLiteHelper.CreateKeyValuePairs("id", "1")));
        Assert.Equal(7, db.ExecuteCount(SQLiteHelper.SQLSelect("hero", SQLiteHelper.CreateStringList("power"), SQLiteHelper.CreateKeyValuePairs("id", "1"))));
        Assert.True(SQLiteHelper.AlterTable<Hero>("level", "Integer", "3"));
        // The added column gets the default 3 on existing rows. Replacing the star turns the
        // select-all into a select of that column for id 2.
        Assert.Equal(3, db.ExecuteCount(SQLiteHelper.SQLSelect("hero", SQLiteHelper.CreateKeyValuePairs("level", "3", "id", "2")).Replace("*", "level")));
        Assert.True(SQLiteHelper.AlterRemoveTable<Hero>("level"));
        // Once the column is removed, naming it in a query fails inside SQLite rather than
        // returning zero.
        Assert.Throws<SqliteException>(() => db.ExecuteCount(SQLiteHelper.SQLSelect("hero", SQLiteHelper.CreateStringList("level"))));
        db.ExecuteCreate(SQLiteHelper.SQLDelete("hero", SQLiteHelper.CreateKeyValuePairs("id", "1")));
        Assert.Equal(1, Count("hero"));
        db.ExecuteCreate(SQLiteHelper.SQLDelete("hero"));
        Assert.Equal(0, Count("hero"));
        Assert.True(SQLiteHelper.DropTable<Hero>());
        Assert.False(SQLiteHelper.IsHaveTable<Hero>());

        // The non-generic overload names the table and store directly. Because Item maps to table
        // item in the static store, IsHaveTable<Item> then finds it, and static.db appears next to
        // dynamic.db.
        SQLiteHelper.CreateTable("item", new[] { "id", "label" }, new[] { "Integer", "TEXT" }, DataBaseName.staticdb);
        Assert.True(SQLiteHelper.IsHaveTable<Item>());
        Assert.True(File.Exists(Path.Combine(folder, "static.db")));
    }

    [Fact]
    public void SQLCreate_marks_the_primary_key_and_not_null_columns()
    {
        // The expected text includes the exact doubled spaces, so any change to spacing in the
        // generator breaks this comparison.
        Assert.Equal("create table hero ( id Integer  PRIMARY KEY autoincrement  ,  name TEXT  not null  ,  power REAL );", SQLiteHelper.SQLCreate<Hero>());
    }

    [Fact]
    public void The_helpers_error_paths()
    {
        Assert.False(SQLiteHelper.IsHaveTable<NoTable>());
        Assert.False(SQLiteHelper.DropTable<NoTable>());
        SQLiteHelper.CreateTable<Item>();
        // Creating a table that already exists surfaces the SQLite error.
        Assert.Throws<SqliteException>(() => SQLiteHelper.CreateTable<Item>());
        // Arguments are read in name-value pairs, so an odd count runs past the end of the array.
        Assert.Throws<IndexOutOfRangeException>(() => SQLiteHelper.CreateKeyValuePairs("id", "1", "name"));
    }

    [Fact]
    public void Values_convert_between_stored_and_web_forms_and_classes()
    {
        Hashtable local = new Hashtable
        {
            { "name", "Ann" }, { "rate", "0.5" }, { "born", "2020-01-02" },
            { "tags", new ArrayList { "a", "b" } }, { "stats", new Hashtable { { "hp", 12L } } },
        };
        // Keys are matched by column name. The string "0.5" becomes a double, "2020-01-02" becomes
        // a date, the ArrayList becomes a string array, and the nested hashtable with a long 12
        // fills Stats.Hp as an int.
        Profile profile = ValueTool.PraseLocalToClass<Profile>(local);
        Assert.Equal("Ann", profile.Name);
        Assert.Equal(0.5, profile.Rate);
        Assert.Equal(new DateTime(2020, 1, 2), profile.Born);
        Assert.Equal(new[] { "a", "b" }, profile.Tags);
        Assert.Equal(12, profile.Stats.Hp);
        Assert.Null(ValueTool.PraseLocalToClass<Profile>(null));

        // The web parser matches WebValue keys only, so "n" sets Name while the column key "name"
        // is ignored, and the nested "h" reaches Stats.Hp.
        Profile web = ValueTool.PraseWebToClass<Profile>(new Hashtable { { "n", "Bo" }, { "s", new Hashtable { { "h", 3 } } }, { "name", "ignored" } });
        Assert.Equal("Bo", web.Name);
        Assert.Equal(3, web.Stats.Hp);

        // Serialising uses column names as keys, turns the array into an ArrayList and turns the
        // nested class into a dictionary holding a boxed int.
        IDictionary json = (IDictionary)ValueTool.ParseClassToJson(profile);
        Assert.Equal("Ann", json["name"]);
        Assert.Equal(new ArrayList { "a", "b" }, json["tags"]);
        Assert.Equal(12, ((IDictionary)json["stats"])["hp"]);
        // The date is written in a form the local parser reads back to the same value.
        Assert.Equal(profile.Born, ValueTool.PraseLocalToClass<Profile>(json).Born);

        profile.Kind = ColumnType.TEXT;
        profile.Price = 2.5m;
        profile.Grade = 'A';
        profile.Level = 4;
        Profile back = ValueTool.PraseLocalToClass<Profile>(ValueTool.ParseClassToJson(profile));
        Assert.Equal((ColumnType.TEXT, 2.5m, 'A', (int?)4), (back.Kind, back.Price, back.Grade, back.Level));
        // A stored long is converted to the enum by value, and 2 is expected to give
        // ColumnType.TEXT.
        Assert.Equal(ColumnType.TEXT, ValueTool.PraseLocalToClass<Profile>(new Hashtable { { "kind", 2L } }).Kind);
    }

    [Fact]
    public void Text_encrypts_and_decrypts_and_hashes()
    {
        string secret = EncryptTool.Encrypt("hello world");
        // Ciphertext is written as uppercase hex, two digits per byte.
        Assert.Matches("^([0-9A-F]{2})+$", secret);
        Assert.NotEqual("hello world", secret);
        Assert.Equal("hello world", EncryptTool.Decrypt(secret));
        Assert.Equal("line one\nline two\n", EncryptTool.Decrypt(EncryptTool.Encrypt("line one\nline two\n")));
        // This is the MD5 of "abc" as lowercase hex.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", EncryptTool.Md5Encrypt("abc"));
    }

    [Fact]
    public void Resource_paths_follow_their_type()
    {
        Assert.Equal("Prefabs/Enemy/Enemydeadeffect", PathTool.GetPathByResType(Resource_Type_Enum.E_EnemyDestoryEffect));
        Assert.Equal("Prefabs/Dropout/Drop3", PathTool.GetPathByResType(Resource_Type_Enum.E_Drop3));
        Assert.Equal("Prefabs/Dropout/Coin", PathTool.GetPathByResType(Resource_Type_Enum.E_Coin));
        Assert.Equal("New/Effect/UI/Star", PathTool.GetPathByResType(Resource_Type_Enum.E_UIEffect, "Star"));
        // An unknown type falls back to returning the name argument unchanged.
        Assert.Equal("x", PathTool.GetPathByResType((Resource_Type_Enum)99, "x"));
        Assert.Equal("New/Boss/Boss1", PathTool.GetPathByBossType(Boss_Type_Enum.Boss1));
    }

    [Fact]
    public void The_combat_formulas_clamp()
    {
        Assert.Equal(10, GeneralFunction.GetRealAttack(50, 5));
        Assert.Equal(1, GeneralFunction.GetRealAttack(50, 7));
        // Accuracy stays within 0 to 100; the second and third cases reach the upper and lower
        // bounds.
        Assert.Equal(80, GeneralFunction.GetRealAccuracy(10, 30));
        Assert.Equal(100, GeneralFunction.GetRealAccuracy(50, 0));
        Assert.Equal(0, GeneralFunction.GetRealAccuracy(0, 150));
        // Fifty tries make it unlikely that a random check passes by chance: 0 must hit and 100
        // must miss on every try.
        for (int i = 0; i < 50; i++)
        {
            Assert.True(GeneralFunction.CheckHit(0));
            Assert.False(GeneralFunction.CheckHit(100));
        }
    }

    [Fact]
    public void A_debug_ray_reports_what_it_hits_on_the_masked_layers()
    {
        Host.ClearScene();
        GameObject wall = new GameObject("Wall") { tag = "Wall", layer = LayerMask.NameToLayer("Wall") };
        // A 1 by 4 by 1 box centred at x 5 has its near face at x 4.5, which gives the expected
        // point, distance and left-facing normal. The box is a trigger and is still reported.
        SceneKit.Box(wall, Vector3.zero, new Vector3(1, 4, 1)).isTrigger = true;
        wall.transform.position = new Vector3(5, 0, 0);
        HitBox hit = GeneralFunction.DrawDebugRay(Vector3.zero, Vector3.right, 10, SceneKit.Mask("Wall"), true, Color.white);
        Assert.Equal(wall.transform, hit.value);
        Assert.Equal(new Vector3(4.5f, 0, 0), hit.point);
        Assert.Equal(4.5f, hit.distance);
        Assert.Equal(Vector3.left, hit.normal);
        Assert.Equal("Wall", hit.tag);
        Assert.Equal("Wall", hit.layer);
        // A ray of length 4 stops short of the face at 4.5, and a mask without the Wall layer
        // ignores the box, so both calls return null.
        Assert.Null(GeneralFunction.DrawDebugRay(Vector3.zero, Vector3.right, 4, SceneKit.Mask("Wall"), false, Color.white));
        Assert.Null(GeneralFunction.DrawDebugRay(Vector3.zero, Vector3.right, 10, SceneKit.Mask("Terrain"), false, Color.white));
    }

    [Fact]
    public void The_singleton_is_made_on_demand_and_a_kept_object_outlives_its_scene()
    {
        Host.ClearScene();
        // The first access creates a GameObject named MonoSingleton, and later accesses return the
        // same component.
        CtripManager manager = CtripManager.ShareInstance;
        Assert.Same(manager, CtripManager.ShareInstance);
        Assert.Same(manager.gameObject, GameObject.Find("MonoSingleton"));
        Host.Load(() => new GameObject("Kept").AddComponent<DontDestroyOnLoadObject>());
        // Clearing the scene destroys the singleton's object but not the one carrying
        // DontDestroyOnLoadObject. The destroyed component then compares false through Unity's
        // null check, and the next access builds a new instance.
        Host.ClearScene();
        Assert.NotNull(GameObject.Find("Kept"));
        Assert.Null(GameObject.Find("MonoSingleton"));
        Assert.False(manager);
        Assert.NotSame(manager, CtripManager.ShareInstance);
        // Host.Step lets the deferred destroy take effect so the kept object does not survive into
        // other tests.
        UnityEngine.Object.Destroy(GameObject.Find("Kept"));
        Host.Step();
    }
}
