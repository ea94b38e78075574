-- Part of the SQL Server stand-in: the tables, procedures and functions that the programs call, written
-- for PostgreSQL in their plainest working form. A procedure is a function of the same name in schema
-- dbo whose arguments carry the names of its T-SQL parameters; an argument that a caller may leave out
-- has a default. Load it into the database that the connection string names (Initial Catalog).

CREATE SCHEMA IF NOT EXISTS dbo;

-- The traffic database of TrafficProcessor (traffic_db).

CREATE TABLE IF NOT EXISTS dbo.Devices (
    ID uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    IntDevID text NOT NULL UNIQUE,
    IntZoneID text,
    CamGeoPos text
);

CREATE TABLE IF NOT EXISTS dbo.RoadZones (
    ID uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    IntZoneID text NOT NULL UNIQUE,
    ZoneDescr text
);

CREATE TABLE IF NOT EXISTS dbo.ZoneLanes (
    ID uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    IntLaneID text NOT NULL UNIQUE,
    RoadZoneID uuid REFERENCES dbo.RoadZones (ID),
    LaneName text
);

CREATE TABLE IF NOT EXISTS dbo.LaneToDevice (
    DeviceID uuid NOT NULL REFERENCES dbo.Devices (ID),
    LaneID uuid NOT NULL REFERENCES dbo.ZoneLanes (ID),
    PRIMARY KEY (DeviceID, LaneID)
);

CREATE TABLE IF NOT EXISTS dbo.TrafficData (
    DataID uuid PRIMARY KEY,
    DeviceID uuid NOT NULL REFERENCES dbo.Devices (ID),
    LaneID uuid NOT NULL REFERENCES dbo.ZoneLanes (ID),
    DataTime timestamp NOT NULL,
    DataPeriod integer NOT NULL,
    AvSpeed double precision,
    VehicleQty double precision,
    Dencity double precision,
    Occupancy double precision,
    VehicleTypesData xml
);

CREATE TABLE IF NOT EXISTS dbo.RoadEventTypes (
    ID uuid PRIMARY KEY,
    Descr text
);

CREATE TABLE IF NOT EXISTS dbo.RoadEvents (
    ID uuid PRIMARY KEY,
    EventTime timestamp NOT NULL,
    TypeID uuid NOT NULL REFERENCES dbo.RoadEventTypes (ID),
    LaneID uuid REFERENCES dbo.ZoneLanes (ID),
    ZoneID uuid REFERENCES dbo.RoadZones (ID),
    VenNum text,
    ImgPath text,
    VideoPath text
);

CREATE OR REPLACE FUNCTION dbo.fGetDeviceID(IntDevID text) RETURNS uuid
    LANGUAGE sql STABLE AS $$ SELECT ID FROM dbo.Devices WHERE Devices.IntDevID = fGetDeviceID.IntDevID $$;

CREATE OR REPLACE FUNCTION dbo.fGetZoneLaneID(IntLaneID text) RETURNS uuid
    LANGUAGE sql STABLE AS $$ SELECT ID FROM dbo.ZoneLanes WHERE ZoneLanes.IntLaneID = fGetZoneLaneID.IntLaneID $$;

CREATE OR REPLACE FUNCTION dbo.fGetRoadZoneID(IntZoneID text) RETURNS uuid
    LANGUAGE sql STABLE AS $$ SELECT ID FROM dbo.RoadZones WHERE RoadZones.IntZoneID = fGetRoadZoneID.IntZoneID $$;

CREATE OR REPLACE FUNCTION dbo.spSetDevice(IntDevID text, IntZoneID text, CamGeoPos text DEFAULT NULL) RETURNS void
    LANGUAGE sql AS $$
    INSERT INTO dbo.Devices (IntDevID, IntZoneID, CamGeoPos) VALUES (spSetDevice.IntDevID, spSetDevice.IntZoneID, spSetDevice.CamGeoPos)
    ON CONFLICT (IntDevID) DO UPDATE SET IntZoneID = EXCLUDED.IntZoneID, CamGeoPos = EXCLUDED.CamGeoPos $$;

CREATE OR REPLACE FUNCTION dbo.spSetZoneLane(IntLaneID text, IntZoneID text, ZoneDescr text DEFAULT NULL, LaneName text DEFAULT NULL) RETURNS void
    LANGUAGE sql AS $$
    INSERT INTO dbo.RoadZones (IntZoneID, ZoneDescr) VALUES (spSetZoneLane.IntZoneID, spSetZoneLane.ZoneDescr)
    ON CONFLICT (IntZoneID) DO UPDATE SET ZoneDescr = EXCLUDED.ZoneDescr;
    INSERT INTO dbo.ZoneLanes (IntLaneID, RoadZoneID, LaneName)
    VALUES (spSetZoneLane.IntLaneID, dbo.fGetRoadZoneID(spSetZoneLane.IntZoneID), spSetZoneLane.LaneName)
    ON CONFLICT (IntLaneID) DO UPDATE SET RoadZoneID = EXCLUDED.RoadZoneID, LaneName = EXCLUDED.LaneName $$;

CREATE OR REPLACE FUNCTION dbo.spSetLaneToDevice(IntDevID text, IntLaneID text) RETURNS void
    LANGUAGE sql AS $$
    INSERT INTO dbo.LaneToDevice (DeviceID, LaneID)
    VALUES (dbo.fGetDeviceID(spSetLaneToDevice.IntDevID), dbo.fGetZoneLaneID(spSetLaneToDevice.IntLaneID))
    ON CONFLICT DO NOTHING $$;

CREATE OR REPLACE FUNCTION dbo.spRoadEventType_INS(ID uuid, "desc" text) RETURNS void
    LANGUAGE sql AS $$
    INSERT INTO dbo.RoadEventTypes (ID, Descr) VALUES (spRoadEventType_INS.ID, spRoadEventType_INS."desc")
    ON CONFLICT (ID) DO NOTHING $$;

CREATE OR REPLACE FUNCTION dbo.spSetTrafficData(DataID uuid, DeviceID uuid, LaneID uuid, DataTime timestamp, DataPeriod integer,
    AvSpeed double precision, VehicleQty double precision, Dencity double precision, Occupancy double precision,
    VehicleTypesData xml DEFAULT NULL) RETURNS void
    LANGUAGE sql AS $$
    INSERT INTO dbo.TrafficData (DataID, DeviceID, LaneID, DataTime, DataPeriod, AvSpeed, VehicleQty, Dencity, Occupancy, VehicleTypesData)
    VALUES (spSetTrafficData.DataID, spSetTrafficData.DeviceID, spSetTrafficData.LaneID, spSetTrafficData.DataTime,
            spSetTrafficData.DataPeriod, spSetTrafficData.AvSpeed, spSetTrafficData.VehicleQty, spSetTrafficData.Dencity,
            spSetTrafficData.Occupancy, spSetTrafficData.VehicleTypesData) $$;

CREATE OR REPLACE FUNCTION dbo.spSetRoadEvent(ID uuid, EventTime timestamp, TypeID uuid, LaneID uuid DEFAULT NULL, ZoneID uuid DEFAULT NULL,
    VenNum text DEFAULT NULL, ImgPath text DEFAULT NULL, VideoPath text DEFAULT NULL) RETURNS void
    LANGUAGE sql AS $$
    INSERT INTO dbo.RoadEvents (ID, EventTime, TypeID, LaneID, ZoneID, VenNum, ImgPath, VideoPath)
    VALUES (spSetRoadEvent.ID, spSetRoadEvent.EventTime, spSetRoadEvent.TypeID, spSetRoadEvent.LaneID, spSetRoadEvent.ZoneID,
            spSetRoadEvent.VenNum, spSetRoadEvent.ImgPath, spSetRoadEvent.VideoPath) $$;

-- The plate lists of Lprdb (connection string lprdb): the store behind its REST API, which an LPRDB
-- object set up as the internal database also looks plates up in.

CREATE TABLE IF NOT EXISTS dbo.LprdbPlates (
    id uuid NOT NULL,
    db_id uuid NOT NULL,
    plate text NOT NULL,
    is_active integer NOT NULL DEFAULT 1,
    create_date timestamp NOT NULL,
    finish_date timestamp NOT NULL,
    comment text,
    user_name text,
    deleted integer NOT NULL DEFAULT 0,
    rights text,
    server_name text,
    revisions text,
    PRIMARY KEY (db_id, id)
);

-- An external plate list that an LPRDB object can be set up to search, with a small data set.

CREATE TABLE IF NOT EXISTS dbo.WantedPlates (
    plate text PRIMARY KEY,
    owner text,
    reason text
);

INSERT INTO dbo.WantedPlates (plate, owner, reason) VALUES
    ('A123BC77', 'Ivanov', 'stolen'),
    ('B456OP99', 'Petrov', 'unpaid fines'),
    ('K%77', NULL, 'pattern: K, any, 77'),
    ('M777MM50', 'Sidorov', 'wanted')
ON CONFLICT (plate) DO NOTHING;
