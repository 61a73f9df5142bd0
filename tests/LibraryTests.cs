/*
 * Exercises the save helpers and CielaSpike's coroutine threading without any gameplay. The save
 * tests write into the test's own temporary persistentDataPath. The threading test pumps frames
 * while a background thread runs the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CielaSpike;
using UnityEngine;
using Xunit;

public class LibraryTests : GameTest
{
    [Fact]
    public void SaveDataManager_saves_items_and_other_data_with_its_password_and_loads_them_back()
    {
        // Each itemSaveData takes id, count, level, equipped and shortcut in that order, as the
        // read-back tuples show.
        var items = new List<itemSaveData> { new itemSaveData(110, 1, 7, 1, 0), new itemSaveData(1, 5, 0, 0, 2) };
        saveDataManager.saveItemData(items);
        saveDataManager.saveOtherData(new otherSaveData(3, 40, 500, 90, 70, 12, 8, 9, 1, true, "none", false, true));
        var loaded = saveDataManager.loadItemData();
        Assert.Equal(2, loaded.Count);
        Assert.Equal((110, 1, 7, 1, 0), (loaded[0].itemId, loaded[0].itemNum, loaded[0].itemLv, loaded[0].itemEqp, loaded[0].itemSc));
        Assert.Equal((1, 5, 2), (loaded[1].itemId, loaded[1].itemNum, loaded[1].itemSc));
        var other = saveDataManager.loadOtherData();
        Assert.Equal((3, 40, 500, 90, 70, 12, 8, 9, 1), (other.heroLv, other.heroHp, other.heroCoin, other.heroExp, other.heroStomach, other.heroStone, other.currentFloor, other.bestFloor, other.restartFloor));
        Assert.True(other.reviewFlg && other.soundFlg && !other.bgmFlg);
        // The saved file must not contain the field name as plain text.
        Assert.DoesNotContain("heroCoin", File.ReadAllText(Application.persistentDataPath + "/otherSaveData"));
    }

    [Fact]
    public void DataSaver_writes_any_serializable_object_to_xml_and_reads_it_back()
    {
        string file = Path.Combine(Application.persistentDataPath, "data.xml");
        // Seialize is the method's name as it stands; the file it writes is XML with one element
        // per field.
        dataSaver.Seialize(file, new itemSaveData(230, 2, 4, 0, 3));
        Assert.Contains("<itemLv>4</itemLv>", File.ReadAllText(file));
        var back = dataSaver.Deserialize<itemSaveData>(file);
        Assert.Equal((230, 2, 4, 0, 3), (back.itemId, back.itemNum, back.itemLv, back.itemEqp, back.itemSc));
    }

    [Fact]
    public void CielaSpike_runs_a_coroutine_on_a_background_thread_and_jumps_to_the_main_thread_and_back()
    {
        Load("main");
        int main = Thread.CurrentThread.ManagedThreadId;
        var threads = new List<int>();
        Task task;
        gm.StartCoroutineAsync(Steps(threads), out task);
        // Frames are pumped with short sleeps so that the main-thread steps and the wait can run,
        // for up to 2000 rounds before the state check fails.
        for (int i = 0; i < 2000 && task.State == TaskState.Running; i++)
        {
            Frame();
            Thread.Sleep(2);
        }
        Assert.Equal(TaskState.Done, task.State);
        Assert.Equal(4, threads.Count);
        // Expected order: the start runs off the main thread, JumpToUnity moves it onto the main
        // thread, where WaitForSeconds also resumes, and JumpBack moves it off again.
        Assert.NotEqual(main, threads[0]);
        Assert.Equal(main, threads[1]);
        Assert.Equal(main, threads[2]);
        Assert.NotEqual(main, threads[3]);

        gm.StartCoroutineAsync(Fails(), out task);
        for (int i = 0; i < 2000 && task.State == TaskState.Running; i++)
        {
            Frame();
            Thread.Sleep(2);
        }
        // An exception thrown on the main thread ends the task in the Error state, with that
        // exception kept.
        Assert.Equal(TaskState.Error, task.State);
        Assert.IsType<IOException>(task.Exception);
    }

    static IEnumerator Steps(List<int> threads)
    {
        threads.Add(Thread.CurrentThread.ManagedThreadId);
        yield return Ninja.JumpToUnity;
        threads.Add(Thread.CurrentThread.ManagedThreadId);
        yield return new WaitForSeconds(0.1f);
        threads.Add(Thread.CurrentThread.ManagedThreadId);
        yield return Ninja.JumpBack;
        threads.Add(Thread.CurrentThread.ManagedThreadId);
    }

    static IEnumerator Fails()
    {
        yield return Ninja.JumpToUnity;
        throw new IOException("routine failed");
    }
}
