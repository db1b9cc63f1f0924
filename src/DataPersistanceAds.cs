/*
 * Keeps one ads counter as a single 4-byte Int32 in its own file under the persistent data path.
 * SaveData replaces the stored value, and LoadData copies it into adsTotal, which callers read
 * afterwards. Both methods catch and drop every exception. Their finally blocks close the stream
 * whether or not the read or write succeeded.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Security.Cryptography;

public class DataPersistanceAds : MonoBehaviour
{
    /// <summary>
    /// Changed only by a successful LoadData. SaveData leaves it alone, so it holds 0 or the last
    /// loaded value until LoadData runs again.
    /// </summary>
    public int adsTotal;

    public static DataPersistanceAds instance;


    void Awake() 
    {
        instance = this;
    }

    public void SaveData(int val)
    {

        FileStream file = null;
        
        if(File.Exists(Application.persistentDataPath + "/gameinfoads.dat"))
        {
            try
            {
                // FileMode.Open does not truncate the file, but each write is exactly 4 bytes, so
                // it fully replaces the earlier value.
                file = File.Open(Application.persistentDataPath + "/gameinfoads.dat", FileMode.Open);
                BinaryWriter bw = new BinaryWriter(file);
                GamaDataAds gamedat = new GamaDataAds();

                gamedat.Ads = val;

                bw.Write(gamedat.Ads);
                bw.Flush();
                
            }
            catch (Exception)
            {
            }
            finally
            {
                if( file != null )
                {
                    file.Close();
                }
            }
        }else{

            try
            {
                // This branch runs only when no file exists yet. A failure here leaves no value
                // saved, and the caller is not told.
                file = File.Create(Application.persistentDataPath + "/gameinfoads.dat");
                BinaryWriter bw = new BinaryWriter(file);
                GamaDataAds gamedat = new GamaDataAds();

                gamedat.Ads = val;

                bw.Write(gamedat.Ads);
                bw.Flush();
                    

            }
            catch (Exception)
            {
            }
            finally
            {
                if( file != null )
                {
                    file.Close();
                }
            }
        }

    }

    public void LoadData()
    {

        FileStream file = null;

        if(File.Exists(Application.persistentDataPath + "/gameinfoads.dat"))
        {
            try
            {
                file = File.Open(Application.persistentDataPath + "/gameinfoads.dat", FileMode.Open);
                BinaryReader br = new BinaryReader(file);
                GamaDataAds data = new GamaDataAds();
                data.Ads = br.ReadInt32();

                // If ReadInt32 throws, for example on a file shorter than 4 bytes, this line is
                // skipped and adsTotal keeps its old value.
                adsTotal = data.Ads;


            }
            catch (Exception)
            {
            }
            finally
            {
                if( file != null )
                {
                    file.Close();
                }
            }

        }


    }
}
   


[Serializable]
class GamaDataAds 
{

  /// <summary>
  /// A plain backing field. Only the value passes to disk, through BinaryWriter and BinaryReader.
  /// </summary>
  private int ads;

  public int Ads
  {
      get 
      {
          return ads;
      }
      set
      {
          ads = value;
      }
  }
}
