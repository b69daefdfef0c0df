using System;
using System.IO;
using UnityEngine;
using Xunit;

// The shop's coin-spend record (UserUseCoinDataInfo) and the fish records (FishRecord) saved per
// account through AccountInfo and Cryptography, in a temp data folder, as the game writes and reads
// them at each start.
public class SaveFileTests : IDisposable
{
	readonly string strDir = Path.Combine(Path.GetTempPath(), "save-tests-" + Guid.NewGuid().ToString("N"));

	public SaveFileTests()
	{
		EngineHost.Reset();
		AccountInfo.shared = null;
		UserUseCoinDataInfo.shared = null;
		EngineHost.PersistentDataPath = strDir;
	}

	public void Dispose()
	{
		EngineHost.Reset();
		AccountInfo.shared = null;
		UserUseCoinDataInfo.shared = null;
		Directory.Delete(strDir, true);
	}

	// What a start of the game holds: the account, then the per-account data it names.
	static AccountInfo StartAccount()
	{
		return new GameObject("AccountInfo").AddComponent<AccountInfo>();
	}

	static UserUseCoinDataInfo StartCoinData()
	{
		return new GameObject("UserUseCoinDataInfo").AddComponent<UserUseCoinDataInfo>();
	}

	// Saves 1200 coins spent under the account and returns the file.
	static string SaveSpendUnder(string strAccountID)
	{
		StartAccount().SetAccount(enACCOUNT_TYPE.GUEST, strAccountID);
		UserUseCoinDataInfo coin = StartCoinData();
		coin.CheckShopUseCoinCycle_Day();
		coin.SetUseCoinResult(1200);
		coin.SaveToLocal();
		EngineHost.Reset();
		return BF2FilePath.GetUserUseCoinDataInfoPath(StartAccount().GetAccountFileID());
	}

	[Fact]
	public void SpendSavedUnderAnAccountReadsBackAtTheNextStart()
	{
		AccountInfo account = StartAccount();
		account.SetAccount(enACCOUNT_TYPE.GUEST, "guest/42");
		UserUseCoinDataInfo coin = StartCoinData();
		// No file yet: a fresh week starts and is written at once.
		coin.CheckShopUseCoinCycle_Day();
		coin.SetUseCoinResult(1200);
		coin.SaveToLocal();
		long checkTime = coin._CheckDateTime_;

		// The next start: nothing in memory, all read from the data folder.
		EngineHost.Reset();
		account = StartAccount();
		Assert.Equal(enACCOUNT_TYPE.GUEST, account.AccountType);
		Assert.Equal("guest/42", account.GetAccountID());
		coin = StartCoinData();
		Assert.Equal(1200, coin._UseCoin_);
		Assert.Equal(checkTime, coin._CheckDateTime_);
		Assert.True(File.Exists(Path.Combine(strDir, "guest_42_k")));
	}

	[Fact]
	public void RefusesAFileOfAnotherAccountOrChangedOutsideTheGame()
	{
		// Another account's file copied in under this account's name.
		string strPath = SaveSpendUnder("alice");
		StartAccount().SetAccount(enACCOUNT_TYPE.GUEST, "bob");
		string strBobPath = BF2FilePath.GetUserUseCoinDataInfoPath("bob");
		File.Copy(strPath, strBobPath);
		File.SetLastWriteTimeUtc(strBobPath, File.GetLastWriteTimeUtc(strPath));
		UserUseCoinDataInfo coin = StartCoinData();
		Assert.Equal(0, coin._UseCoin_);
		Assert.False(coin.LoadFromLocal());

		// The own file, written again later by something else than the game (its stamp is old).
		EngineHost.Reset();
		strPath = SaveSpendUnder("carol");
		File.SetLastWriteTimeUtc(strPath, DateTime.UtcNow.AddMinutes(2));
		coin = StartCoinData();
		Assert.Equal(0, coin._UseCoin_);

		// The own file, cut short.
		EngineHost.Reset();
		strPath = SaveSpendUnder("dave");
		byte[] arrFile = File.ReadAllBytes(strPath);
		File.WriteAllBytes(strPath, arrFile.AsSpan(0, arrFile.Length - 5).ToArray());
		coin = StartCoinData();
		Assert.Equal(0, coin._UseCoin_);
		Assert.False(coin.LoadFromLocal());

		// Untouched, the same file loads.
		File.WriteAllBytes(strPath, arrFile);
		Assert.True(coin.LoadFromLocal());
		Assert.Equal(1200, coin._UseCoin_);
	}

	[Fact]
	public void CatchUnderAFoldedFishIdKeepsItsCountAtTheNextStart()
	{
		// 201020010 shares 201010010's record; the best catch under it is saved and read back as
		// UserFishRecord does at each start.
		StartAccount().SetAccount(enACCOUNT_TYPE.GUEST, "erin");
		FishRecord record = new FishRecord();
		stUserFishInfo fish = new stUserFishInfo();
		fish.fishID = 201020010u;
		fish.fWeight = 12.5f;
		record.AddCatchInfo(fish);
		string strPath = BF2FilePath.GetUserFishRecordPath(AccountInfo.shared.GetAccountFileID());
		Assert.True(Cryptography.EncryptAndWrite(record.Save, strPath));

		EngineHost.Reset();
		StartAccount();
		record = new FishRecord();
		Assert.True(Cryptography.DecryptFile(out SEBinaryReader reader, strPath));
		Assert.True(record.Load(reader));
		reader.Close();
		Assert.Equal(1, record.GetFishCatchInfo(201010010u).catchCount);
	}
}
