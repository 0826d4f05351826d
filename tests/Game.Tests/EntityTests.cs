/*
 * Checks four things about Entity: a round trip of its fields and both map layers through
 * System.Serialise and the Entity string constructor, and the difference between the
 * bounds-checked map accessors and the raw ones. It also checks the planet map layout that
 * TileUtil.CheckForSuperStructure searches, and the clamping in ModifyRating.
 */
using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class EntityTests
    {
        [Fact]
        public void EntityLineWrittenBySystemReadsBackWithFieldsAndBothMapLayers()
        {
            // The name holds a non-ASCII character, so the round trip has to carry it through
            // unchanged.
            var entity = new Entity("Grog α", 3, 2, 120, 270, true, 10, 20, 30);
            entity.x = -40;
            entity.z = 12;
            entity.flag = 5;
            entity.varB = 60;
            entity.varC = 2;
            entity.hasChargedEnergyFunnel = true;
            // 123456789012 is above the 32-bit limit of 2147483647, so the saved line must keep
            // all 64 bits of absentTime.
            entity.absentTime = 123456789012L;
            entity.lastPlayerX = -7;
            entity.lastPlayerZ = 9;
            // Cells at opposite corners of the ground layer, plus one air cell, make the map
            // comparison below cover both layers.
            entity.SetGroundRaw(0, 0, 98);
            entity.SetGroundRaw(255, 63, 101);
            entity.SetAirRaw(200, 10, 121);
            var system = new System("Grog", 1, 0, 3, 4) { entities = new[] { entity } };

            string entityLine = system.Serialise().Split('\n')[1];
            var loaded = new Entity(entityLine.Substring("entity:".Length));

            Assert.Equal(
                (entity.name, entity.type, entity.subType, entity.distance, entity.angle, entity.x, entity.z, entity.flag, entity.visited),
                (loaded.name, loaded.type, loaded.subType, loaded.distance, loaded.angle, loaded.x, loaded.z, loaded.flag, loaded.visited));
            Assert.Equal(
                (entity.varB, entity.varC, entity.ratingScience, entity.ratingTourism, entity.ratingProduction, entity.hasChargedEnergyFunnel, entity.absentTime, entity.lastPlayerX, entity.lastPlayerZ),
                (loaded.varB, loaded.varC, loaded.ratingScience, loaded.ratingTourism, loaded.ratingProduction, loaded.hasChargedEnergyFunnel, loaded.absentTime, loaded.lastPlayerX, loaded.lastPlayerZ));
            // Cast<byte> flattens both two-dimensional maps, so the sequences are compared cell by
            // cell and must also be the same length.
            Assert.Equal(entity.GetMap().Cast<byte>(), loaded.GetMap().Cast<byte>());
        }

        [Fact]
        public void CheckedAccessTreatsCellsPastTheEdgesAsEmptyWhileRawAccessDoesNot()
        {
            var entity = new Entity("Rocks", 1, 0, 50, 0);
            entity.SetAirRaw(0, 0, 127);
            entity.SetAirRaw(3, 0, 9);

            // UseResource scans 5x5 through GetAir, so at the corner it reaches past the map.
            Assert.True(TileUtil.UseResource(entity, 0, 0, 127, 0));
            // The 127 at the corner was set to 0, and the neighbours outside the map raised no
            // exception.
            Assert.Equal(0, entity.GetAirRaw(0, 0));
            // The checked setter ignores x = -1, but the raw getter at the same spot throws.
            entity.SetAir(-1, 0, 5);
            Assert.Throws<IndexOutOfRangeException>(() => entity.GetAirRaw(-1, 0));

            // Below the last ground row the raw read runs into the air layer.
            Assert.Equal(0, entity.GetGround(3, entity.GetEditableDepth()));
            // The raw read at z = editable depth returns the 9 stored in air row 0, so the air
            // layer starts straight after the last ground row.
            Assert.Equal(9, entity.GetGroundRaw(3, entity.GetEditableDepth()));
        }

        [Fact]
        public void PlanetFarSideAndAirLayerSitWhereSuperStructureSearchLooks()
        {
            var planet = new Entity("Menu Prime", 3, 0, 50, 135);
            planet.SetAirRaw(200, 5, 212);

            // The full map is twice the editable width.
            Assert.Equal(planet.GetWidth(), 2 * planet.GetEditableWidth());
            // The one-cell pattern is found at z = 5 + editable depth, which is where
            // SetAirRaw(200, 5) put it in the combined map.
            Assert.True(TileUtil.CheckForSuperStructure(planet.GetMap(), new byte[,] { { 212 } }, 200, 5 + planet.GetEditableDepth()));
        }

        [Fact]
        public void RatingChangesStopAtZeroAnd255()
        {
            var entity = new Entity("Colony", 3, 0, 50, 0, false, 100, 250, 0);

            // Index 0 moves ratingScience: 100 - 150 would be -50, so it stops at 0. Index 1 moves
            // ratingTourism: 250 + 25 would be 275, so it stops at 255.
            entity.ModifyRating(0, -150);
            entity.ModifyRating(1, 25);

            Assert.Equal(0, entity.ratingScience);
            Assert.Equal(255, entity.ratingTourism);
        }
    }
}
