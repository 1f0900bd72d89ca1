/*
 * Holds every user profile, persisted as one list in UserProfiles.xml under the persistent data
 * path, and tracks which profile is active. Awake loads the list, or writes an empty one when the
 * file is missing or unreadable, before publishing the instance. Dino edits act on the active
 * profile, which LoadUserProfile or LoadSingleUserProfile must set first, and every change
 * rewrites the whole list to disk.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UserProfileManager : CalletorBehaviour 
{
	#region Attributes

    /// <summary>
    /// Assigned only after loading finishes, so Get returns null while Awake is still reading the
    /// file.
    /// </summary>
    private static UserProfileManager mInstance;
    
    public static UserProfileManager Get
    {
        get{ return mInstance; }
    }
    
    private UserProfile		mActiveUserProfile;
    /// <summary>
    /// After Awake this is never null, since a failed load is replaced by an empty list; the null
    /// checks below cover calls made before that.
    /// </summary>
    public List<UserProfile> Users { get; private set; }
    
    #endregion

    #region UnityFunctions
    
	protected override void Awake ()
	{
		base.Awake();
        
        LoadUserProfiles();
        
        mInstance = this;
	}
    #endregion
    
    #region UserProfileManagerUtilities
    
    public PlayerManager.DinosaurType FetchNewlyUnlockedDinoType()
    {
        return mActiveUserProfile.NewlyUnlockedDinoType;
    }
    
    public void SetNewlyUnlockedDinoType(PlayerManager.DinosaurType newProfile)
    {
        mActiveUserProfile.NewlyUnlockedDinoType = newProfile;
    }    
    
    /// <summary>
    /// Logs an error when no profile is active but still reads the profile's dino list.
    /// </summary>
    public List<DinoData> FetchActiveUsersDinos()
    {
        if(mActiveUserProfile == null)
        {
           DebugUtils.LogError(" No Active Profile Available "); 
        }
    
        return mActiveUserProfile.DinoDataArray;
    }
    
    /// <summary>
    /// Renames only the first dino of that type and saves even when none matched.
    /// </summary>
    public void RenameActiveUsersDino( PlayerManager.DinosaurType typeOfDino, string newName)
    {
        foreach (DinoData DD in mActiveUserProfile.DinoDataArray)
        {
            if( DD.mDinoType == typeOfDino )
            {
                DD.mDinoName = newName;
                break;
            }
        }
        
        SaveUserProfiles();        
    }
    
    public void UpdateGenderOfActiveUsersDino(PlayerManager.DinosaurType typeOfDino, eDinoGender gender)
    {
        foreach (DinoData dinoData in mActiveUserProfile.DinoDataArray)
        {
            if (dinoData.mDinoType == typeOfDino)
            {
                dinoData.mDinoGender = gender;
                break;
            }
        }
        
        SaveUserProfiles();
    }
    
    /// <summary>
    /// With a maximum of 3, two stored profiles return true and three return false.
    /// </summary>
    public bool HaveFreeUserSlots()
    {
        int MaxAllowed = GameManager.Get().GameRules.NUMBER_OF_MAXIMUM_USER_PROFILES_POSSIBLE;
        
        if(Users == null)
        {
            return true;
        }
        else if(Users.Count < MaxAllowed)
        {
            return true;
        }

        return false;
    }
    
    public void AddNewUserProfile(UserProfile newProfile)
    {
        if(Users == null)
        {
            Users = new List<UserProfile>();
        }
        
        Users.Add(newProfile);
        SaveUserProfiles();
    }
    
    public void SetDinoNotNewlyHatched(PlayerManager.DinosaurType centerdDinosaurType)
    {
        foreach (DinoData dinoData in mActiveUserProfile.DinoDataArray)
        {
            if (dinoData.mDinoType == centerdDinosaurType)
            {
                dinoData.mIsNewlyHatched = false;
                break;
            }
        }
        
        SaveUserProfiles();        
    }
    
    /// <summary>
    /// One dino is created per enum value except one, with types numbered from 1, which assumes
    /// None is value 0 and the rest are consecutive. With four enum values, three dinos of types 1
    /// to 3 take names and genders from premade slots 0 to 2. The list is saved twice, once inside
    /// AddNewUserProfile.
    /// </summary>
    public UserProfile CreateNewUser(string userName, int age)
    {
        UserProfile profile = new UserProfile(userName, age);
                
        AnalyticsManager.Get.LogPlayerAgeSetting(age);
        
        
        int DinoTypeCount = Enum.GetValues(typeof(PlayerManager.DinosaurType)).Length - 1;

        for (int i = 0; i < DinoTypeCount; i++)
        {
            DinoData newDinoData = new DinoData();

            if (newDinoData != null)
            {
                newDinoData.mDinoType = (PlayerManager.DinosaurType)(i + 1);
                newDinoData.mDinoName = GameManager.Get().GameRules.PREMADE_DINO_NAMES[i];
                newDinoData.mDinoGender = GameManager.Get().GameRules.PREMADE_DINO_GENDER[i];
                newDinoData.mHatched = false;
                newDinoData.mIsNewlyHatched = false;
            }

            profile.DinoDataArray.Add(newDinoData);
        }

        profile.NewlyUnlockedDinoType = PlayerManager.DinosaurType.None;

        AddNewUserProfile(profile);
        SaveUserProfiles();
        
        return profile;
    }
    
    /// <summary>
    /// True only for two or more profiles.
    /// </summary>
    public bool HaveMultipleUserProfiles()
    {
        if(Users == null || Users.Count <= 1)
        {
            return false;
        }
        else if(Users.Count > 1)
        {
            return true;
        }
        
        return false;
    }
    
    public bool HaveUserProfile()
    {
        if(Users == null || Users.Count == 0)
        {
            return false;
        }
        
        return true;
    }
    
    public UserProfile FetchActiveProfile()
    {
        return mActiveUserProfile;
    }
    
    public bool HaveLoggedInUserProfile()
    {
        if(mActiveUserProfile == null)
        {
            return false;
        }
        
        return true;
    }
    
    /// <summary>
    /// Requires at least one stored profile and activates the first.
    /// </summary>
    public void LoadSingleUserProfile()
    {
        UserProfile profile = Users[0];
   
        LoadUserProfile(profile);
    }
    
    public void LoadUserProfile(UserProfile profile)
    {
        mActiveUserProfile = profile;
    }
    
    /// <summary>
    /// Compares names case-insensitively under the current culture, so "Sam" and "sam" collide.
    /// </summary>
    public bool IsUserNameTaken(string userName)
    {
        if(Users == null)
        {
            DebugUtils.Log("Users Data is Null");
            return false;
        }

        foreach (UserProfile US in Users)
        {
            if(US.Name.Equals(userName, System.StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Matches with == against each stored profile.
    /// </summary>
    public bool IsValidUserProfile(UserProfile mUser)
    {
        foreach (UserProfile US in Users)
        {
            if(US == mUser)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Clears the active profile only when it is the one passed in.
    /// </summary>
    public void SignOffUser( UserProfile profile )
    {
        if(mActiveUserProfile == profile)
        {
            mActiveUserProfile = null;
        }
    }
    
    /// <summary>
    /// Signs off first so the active profile never refers to a removed entry, then saves the
    /// shortened list.
    /// </summary>
    public void DeleateProfile(UserProfile profile)
    {
        SignOffUser(profile);        
        Users.Remove(profile);        
        SaveUserProfiles();
    }

    #endregion

    #region PcPersist
    /// <summary>
    /// A file that deserialises to null is overwritten with an empty list.
    /// </summary>
    void LoadUserProfiles()
    {
        if (Serialization.FileExists(GetFilePath()))
        {
            Users = Serialization.FromFile<List<UserProfile>>(GetFilePath());
            
            if (Users == null)
            {
                CreateNewFile();
            }
        }
        else
        {
            CreateNewFile();
        }
    }

    private void CreateNewFile()
    {
        Users = new List<UserProfile>();
        SaveUserProfiles();  
    }

    public void SaveUserProfiles()
    {
        Serialization.ToFile<List<UserProfile>>(Users, GetFilePath());
    }

    private string GetFilePath()
    {
        string UserPersistenceFile = @"UserProfiles.xml";
        return CalletorPath.Combine(Application.persistentDataPath, UserPersistenceFile);
    }

    /// <summary>
    /// Checks the first dino slot, which CreateNewUser fills with type value 1; false when no
    /// profile is active.
    /// </summary>
    public bool IsArchieHatched()
    {
        if (mActiveUserProfile != null && mActiveUserProfile.DinoDataArray[0].mHatched)
        {
            return true;
        }

        return false;
    }
    #endregion
}
