/*
 * Stores a star count for each of 40 levels in one binary file under Unity's persistent data path.
 * SaveData first reads every current value through LoadData, changes one slot, then rewrites all
 * 40. LoadData reads the whole file to return a single slot. Callers reach the component through
 * the static instance, which Awake sets.
 */
using UnityEngine;
using System.IO;
using System;

public class DataPersistance : MonoBehaviour
{

    /// <summary>
    /// Set by whichever component's Awake runs last, and null until an Awake has run.
    /// </summary>
    public static DataPersistance instance;


    public int[] arrayTemp = new int[40];

    void Start()
    {   
    }

    void Awake()
    {
        instance = this;
    }

    public void SaveData(int arrayIndex , int value)
    {

        // Each LoadData call opens and reads the whole file, so this loop reads it 40 times.
        for( int a = 0 ; a < 40 ; a++)
        {

            arrayTemp[a] = LoadData(a);

        }



        if( File.Exists(Application.persistentDataPath + "/gameinfo.dat") )
        {
            using FileStream file = File.Open(Application.persistentDataPath + "/gameinfo.dat", FileMode.Open);
            BinaryWriter bw = new BinaryWriter(file);
            GamaData gamedat = new GamaData();

            // An arrayIndex outside 0 to 39 throws IndexOutOfRangeException here, and at the
            // matching line in the create branch.
            arrayTemp[arrayIndex] = value;

            for(int i = 0 ; i < 40; i++)
            {

                gamedat.Stars[i] = arrayTemp[i];

            }
            
            for(int i = 0 ; i < 40; i++)
            {
                // FileMode.Open keeps the existing bytes, so writing all 40 values replaces the
                // full 160-byte record from its start.
                bw.Write(gamedat.Stars[i]);
            }
            bw.Flush();
            file.Close();

        }else{

             
           using FileStream file = File.Create(Application.persistentDataPath + "/gameinfo.dat");
           BinaryWriter bw = new BinaryWriter(file);
           GamaData gamedat = new GamaData();

           // With no file every other slot stays 0. For example, SaveData(3, 2) writes 0, 0, 0, 2
           // and then 36 zeros.
           gamedat.Stars[arrayIndex] = value;

           for(int i = 0 ; i < 40; i++)
           {
               bw.Write(gamedat.Stars[i]);
           }
           bw.Flush();
           file.Close();

    

        }
        
    }
    public int LoadData(int arrayIndex)
    {

    

        // The layout is 40 Int32 values, 160 bytes in all. A missing file reads as 0 for every
        // level. The using declarations close the file even when a read or write throws.
        if( File.Exists(Application.persistentDataPath + "/gameinfo.dat") )
        {
            using FileStream file = File.Open(Application.persistentDataPath + "/gameinfo.dat", FileMode.Open);
            BinaryReader br = new BinaryReader(file);
            GamaData data = new GamaData();
            for(int i = 0 ; i < 40; i++)
            {
                data.Stars[i] = br.ReadInt32();
            }
            file.Close();


            return data.Stars[arrayIndex];

        }

        return 0;


    }
}

[Serializable]
 class GamaData 
{

    /// <summary>
    /// A scratch buffer that starts as 40 zeros. It is written and read one element at a time, not
    /// through serialization.
    /// </summary>
    public int[] Stars = new int[40];

}
