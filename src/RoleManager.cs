using System.Collections.Generic;

// The player's roles in display order, the selected role and the role being created.
public class RoleManager
{
	public static RoleManager sInstance = new RoleManager();

	public UserRole CurrentSelectRole = null;

	// Name and sex chosen in CreateRoleWindow, read back when the new role is saved.
	public UserRole CreatingRole = new UserRole();

	private List<UserRole> roleList = new List<UserRole>();

	public List<UserRole> GetRoleList()
	{
		return roleList;
	}

	public UserRole GetRole(string id)
	{
		return roleList.Find(r => r.Id == id);
	}

	// Appends a role; a role already listed under the same id is replaced in place.
	public void AddRole(UserRole role)
	{
		int index = roleList.FindIndex(r => r.Id == role.Id);
		if (index >= 0)
		{
			roleList[index] = role;
		}
		else
		{
			roleList.Add(role);
		}
	}

	public void AddRole(int index, UserRole role)
	{
		roleList.Insert(index, role);
	}

	public void DelRole(string id)
	{
		roleList.RemoveAll(r => r.Id == id);
	}

	public void ClearRoleList()
	{
		roleList.Clear();
		CurrentSelectRole = null;
	}

	// Puts each item of a costume set into its slot of userRole and draws it on role. Slots the
	// set has no item for keep what they had.
	public UserRole SetUserInfo(IRole role, UserRole userRole, List<IItem> items)
	{
		foreach (IItem item in items)
		{
			switch (item.ItemType)
			{
			case EmItemType.IT_HAIR:
				userRole.HairItem = item;
				role.ChangeHairComponent(item);
				break;
			case EmItemType.IT_FACE:
				userRole.FaceItem = item;
				role.ChangeFaceComponent(item);
				break;
			case EmItemType.IT_EYE:
				userRole.EyeItem = item;
				role.ChangeEyeComponent(item);
				break;
			case EmItemType.IT_EYEBROW:
				userRole.EyebrowItem = item;
				role.ChangeEyebrowsComponent(item);
				break;
			case EmItemType.IT_NOSE:
				userRole.NoseItem = item;
				role.ChangeNoseComponent(item);
				break;
			case EmItemType.IT_MOUTH:
				userRole.MouthItem = item;
				role.ChangeMouthComponent(item);
				break;
			case EmItemType.IT_FEATURES:
				userRole.FeaturesItem = item;
				role.ChangeFeaturesComponent(item);
				break;
			case EmItemType.IT_GLASSES:
				userRole.GlassesItem = item;
				role.ChangeGlassesComponent(item);
				break;
			case EmItemType.IT_UPPERCLOTHES:
				userRole.UpperClothesItem = item;
				role.ChangeUpperClothesComponent(item);
				break;
			case EmItemType.IT_LOWERCLOTHES:
				userRole.LowerClothesItem = item;
				role.ChangeLowerClothesComponent(item);
				break;
			case EmItemType.IT_SHOES:
				userRole.ShoesItem = item;
				role.ChangeShoesComponent(item);
				break;
			case EmItemType.IT_SKINCOLOR:
				userRole.SkinColorItem = item;
				role.ChangeSkinColorComponent(item);
				break;
			}
		}
		return userRole;
	}
}
