/*
 * Contract for entities made of several parts, exposing ship and prefab part lists.
 */
using System.Collections.Generic;

namespace Transcripted.ships
{
	public interface IMultiplePartsEntity
	{
		List<BaseShip> shipParts { get; }
		List<PrefabEntity> prefabParts { get; }
	}
}
