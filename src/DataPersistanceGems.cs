/*
 * Keeps one gems total as a single 4-byte float in its own file under the persistent data path.
 * SaveData replaces the stored value, and LoadData copies it into GemsTotal, which callers read
 * afterwards. Both methods catch and drop every exception. Their finally blocks close the stream
 * whether or not the read or write succeeded.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Security.Cryptography;


public class DataPersistanceGems : MonoBehaviour
{
    /// <summary>
    /// Changed only by a successful LoadData. SaveData leaves it alone, so it holds 0 or the last
    /// loaded value until LoadData runs again.
    /// </summary>
    public float GemsTotal;

    public static DataPersistanceGems instance;


    void Awake() 
    {
        instance = this;
    }

    public void SaveData(float val)
    {

        FileStream file = null;
        
        if(File.Exists(Application.persistentDataPath + "/gameinfogems.dat"))
        {
            try
            {
                // FileMode.Open does not truncate the file, but BinaryWriter.Write(float) always
                // writes 4 bytes, so it fully replaces the earlier value.
                file = File.Open(Application.persistentDataPath + "/gameinfogems.dat", FileMode.Open);
                BinaryWriter bw = new BinaryWriter(file);
                GamaDataGems gamedat = new GamaDataGems();

                gamedat.Gems = val;

                bw.Write(gamedat.Gems);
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
                file = File.Create(Application.persistentDataPath + "/gameinfogems.dat");
                BinaryWriter bw = new BinaryWriter(file);
                GamaDataGems gamedat = new GamaDataGems();

                gamedat.Gems = val;

                bw.Write(gamedat.Gems);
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

        if(File.Exists(Application.persistentDataPath + "/gameinfogems.dat"))
        {
            try
            {
                file = File.Open(Application.persistentDataPath + "/gameinfogems.dat", FileMode.Open);
                BinaryReader br = new BinaryReader(file);
                GamaDataGems data = new GamaDataGems();
                // ReadSingle must match the 4-byte float that SaveData writes. Reading it as an
                // Int32 would give a different number from the same bytes.
                data.Gems = br.ReadSingle();

                // If ReadSingle throws, for example on a file shorter than 4 bytes, this line is
                // skipped and GemsTotal keeps its old value.
                GemsTotal = data.Gems;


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
class GamaDataGems 
{

  private float gems;

  public float Gems
  {
      get 
      {
          return gems;
      }
      set
      {
          gems = value;
      }
  }
}
