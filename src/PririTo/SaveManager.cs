/*
 * Stores save objects in PlayerPrefs through PlayerPrefsHelper, one entry per type, keyed by that
 * type's name. Init seeds a default PlayerInfo on first run, and Load first creates default data
 * if the entry is missing, then passes the stored object to Fill on a fresh instance and returns
 * that instance.
 */
using UnityEngine;

namespace PririTo
{
    public class SaveManager : ISaveManager
    {
        public SaveFactory saveFty;
        public ILoadManager loadMgr;

        public SaveManager(ILoadManager _loadMgr, SaveFactory _saveFty)
        {
            loadMgr = _loadMgr;
            saveFty = _saveFty;
            JsonExtension.RegisterImporters();
        }

        public virtual void Init()
        {
            InitData<PlayerInfo>();
        }

        public bool CanSkip()
        {
            return false;
        }

        public virtual bool IsInited()
        {
            return loadMgr.IsInited();
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Defaults are written only when no entry exists, so data that is already saved is not
        /// overwritten here.
        /// </summary>
        public void InitData<T>() where T : BaseSaveInfo, new()
        {
            if (!IsExist<T>())
            {
                T saveInfo = new T();
                saveInfo.InitDefault();
                Save(saveInfo);
            }
        }

        public void Save<T>(T data)
        {
            if (string.IsNullOrEmpty(GetPath<T>()))
            {
                throw new System.Exception("No save path Found!");
            }
            else
            {
                PlayerPrefsHelper.SetData(GetPath<T>(), data);
            }
        }

        public T Load<T>() where T : BaseSaveInfo, new()
        {
            if (!IsExist<T>())
            {
                InitData<T>();
            }

            T loadData = PlayerPrefsHelper.GetData<T>(GetPath<T>());
            T refData = new T();
            refData.Fill(loadData);
            return refData;
        }

        public bool IsExist<T>()
        {
            return PlayerPrefsHelper.IsExists(GetPath<T>());
        }

        /// <summary>
        /// Type.ToString gives the namespace-qualified name, for example "PririTo.PlayerInfo", so
        /// renaming or moving a save type changes its key and data saved under the old name is no
        /// longer found.
        /// </summary>
        public string GetPath<T>()
        {
            return typeof(T).ToString();
        }

        public void DeleteAllData()
        {
            PlayerPrefsHelper.DeleteAll();
        }
    }
}
